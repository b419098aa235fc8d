// Stand-in for the NGUI toolkit: UIDrawCall, here only the clipping kinds that a panel may use (nothing is drawn).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}
}
