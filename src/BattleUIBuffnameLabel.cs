/*
 * Keeps a buff name label over a 3D target. After SetTarget, each LateUpdate maps the target
 * through the scene camera into UI space and hides the label while the target is behind that
 * camera. StopChase clears the target and ends this.
 */
using UnityEngine;

public class BattleUIBuffnameLabel : MonoBehaviour {
	
	protected Transform targetTransform;
	[SerializeField]
	protected Transform adjustTransform;
	public Battle.UI.BattlUIActionLabel target_buff_name_sprite;
	/// <summary>
	/// Must be assigned before a target is set, because ChaseTarget reads both cameras from it.
	/// </summary>
	public BattleMain main_;

	private Transform thisTransform;
	public Vector3 add_pos_offset = Vector3.zero;
	void Awake()
	{
		thisTransform = transform;
	}

	public void SetTarget(Transform target)
	{
		targetTransform = target;
	}
	public void StopChase()
	{
		targetTransform = null;
	}
	void LateUpdate()
	{
		if(targetTransform != null)
		{
			ChaseTarget();
		}
	}
	void ChaseTarget()
	{
		if(main_.maya_camera.mayacamera.transform.InverseTransformPoint(targetTransform.position).z < 0)
		{
			adjustTransform.gameObject.SetActive(false);
		}
		else
		{
			adjustTransform.gameObject.SetActive(true);
		}
		
		Vector3 extendedPosition = main_.maya_camera.mayacamera.WorldToScreenPoint(targetTransform.position);
		extendedPosition = main_.ui_camera.ScreenToWorldPoint(extendedPosition + add_pos_offset);
		extendedPosition.z = 2.5f;                                              
		thisTransform.position = extendedPosition;
	}

}
