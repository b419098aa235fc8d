// Stand-in for the Head Look Controller script (HeadLookController, BendingSegment): nothing is drawn here, so the head is not turned; the settings are kept.
using System;
using UnityEngine;

[Serializable]
public class BendingSegment
{
	public Transform firstTransform;
	public Transform firstTransformParent;
	public Transform lastTransform;
	public float thresholdAngleDifference = 0;
	public float bendingMultiplier = 0.6f;
	public float maxAngleDifference = 30;
	public float maxBendingAngle = 80;
	public float responsiveness = 5;
}

public class HeadLookController : MonoBehaviour
{
	public Transform rootNode;
	public BendingSegment[] segments;
	public Vector3 headLookVector = Vector3.forward;
	public Transform target;
	public Vector3 target_positon;
	public bool overrideAnimation = false;
	public float AngleH { get; set; }
	public float AngleV { get; set; }
	public float AngleZ { get; set; }

	public void Init()
	{
	}

	public void HeadLook()
	{
	}
}
