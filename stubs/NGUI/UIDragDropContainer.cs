// Stand-in for the NGUI toolkit: UIDragDropContainer, a surface that dragged items are dropped into.
using UnityEngine;

public class UIDragDropContainer : MonoBehaviour
{
	Transform mReparentTarget;	//!< where dropped items go, the container itself when none

	public Transform reparentTarget { get { return mReparentTarget; } set { mReparentTarget = value; } }
}
