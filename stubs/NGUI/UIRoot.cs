// Stand-in for the NGUI toolkit: UIRoot, the top of a UI hierarchy, which gives the UI's height in virtual pixels.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	int mManualHeight = 1136;	//!< the UI's design height (the game's comments measure against a 1136 high screen)

	public int activeHeight { get { return mManualHeight; } }
}
