/*
 * Shows an emotion marker that turns toward a target, playing Start when shown and End when
 * hidden. The object stays active after End, and is_end reports when that clip has finished.
 */
using UnityEngine;

public class EmotionalControl : MonoBehaviour
{
	[SerializeField]
	private BillboardEffect	    billboard_effect_;

	[SerializeField]
	private Animator		    anim_;
    
	public void SetBillboardTarget(Transform target)
	{
		billboard_effect_.target = target;
	}
  
	public void SetActiveEmotional(bool active)
	{
		if(active)
		{
			this.gameObject.SetActive(active);
			anim_.Play("Start");
		}
		else if(this.gameObject.activeSelf)
		{
			anim_.Play("End");
		}
	}

	public bool	is_end
	{
		get
		{
			if(this.gameObject.activeSelf)
			{
				AnimatorStateInfo anim_info = anim_.GetCurrentAnimatorStateInfo(0);
				return anim_info.IsName("End") && anim_info.normalizedTime >= 1;
			}
			return true;
		}
	}
}
