// Stand-in for the NGUI toolkit: UIViewport, which fits a camera's view to a UI area; here it keeps its source camera as state.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	Camera mSourceCamera;	//!< camera whose screen space the area is measured in

	public Camera sourceCamera { get { return mSourceCamera; } set { mSourceCamera = value; } }
}
