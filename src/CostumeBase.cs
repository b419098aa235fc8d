/*
 * Wraps a CharacterResourcesManager added in Awake and controls where the character's head and
 * eyes look. bFixEyes switches between following lock_target_ and staying on the point the target
 * held when following was switched off. ChangeCostume rebuilds the model through CharacterCreate.
 * Around the rebuild it saves and restores the body animation state, the three facial animator
 * layers, the look angles and the eye offset, then reapplies the look target. Subclasses extend
 * Awake, CharacterCreate, ChangeCostume and HeadLookInheritance.
 */
using UnityEngine;
using UnityChan;

//////////////////////////////////////////////////
// CostumeBase クラス：
// CharacterResourcesManagerからのCharacter情報を
// 1Asset暫定対応
// 
//////////////////////////////////////////////////
public class CostumeBase : MonoBehaviour
{

	[SerializeField]
	private Transform lock_target_;
	/// <summary>
	/// Write-only. Assigning a target also points the head at it at once, so manager must already
	/// exist from Awake.
	/// </summary>
	public Transform lock_target
	{
		set 
		{ 
			lock_target_ = value; 
			manager.HeadLook (lock_target_);
		}
	}
	protected CharacterResourcesManager manager;
	protected BoxCollider box_collider;
	bool fix_eye;
	public SpringManager spring_manager
	{
		get
		{
			return manager.spring_bone_initializer.manager;
		}
	}
	/// <summary>
	/// Setting the current value does nothing. When switched off, the target's current position is
	/// stored, so the head and eyes stay on that point even if the target later moves. lock_target_
	/// must be set by then.
	/// </summary>
	public bool bFixEyes
	{
		get
		{
			return fix_eye;
		}
		set
		{
			if (fix_eye == value) return; 
			fix_eye = value;

			if (fix_eye)
			{
				manager.HeadLook (lock_target_);
				manager.EyeLook (lock_target_);
			} else
			{
				fix_eye_pos = lock_target_.position;
				manager.HeadLook (fix_eye_pos);
				manager.EyeLook (fix_eye_pos);
			}
		}
	}
	public void FixEyes()
	{
		bFixEyes = !bFixEyes;
	}

	protected ViewMotionControl view_motion_ctrl_;
//	表示視線の固定値

	protected Vector3 fix_eye_pos = Vector3.zero;

	public virtual void CharacterCreate()
	{
		manager.CharacterInitialize (CharacterResourcesManager.ControlType.View,true,false);
		view_motion_ctrl_ = manager.motion_control as ViewMotionControl;
		view_motion_ctrl_.Init ();
	}

	/// <summary>
	/// Reads the state of layer 0 of the body animator and layers 0 to 2 of the facial animator
	/// before CharacterCreate replaces the model. The new model can then resume the same clips at
	/// the same normalized time.
	/// </summary>
	public virtual void ChangeCostume()
	{
		//ここから
		//コスチュームの変わるコスチュームチェンジャブル
		float normalized_time;
		int short_name_hash;
		float[] facial_normalized_time = new float[3];
		int[] facial_short_name_hash = new int[3];
		AnimatorStateInfo asi = manager.animator.GetCurrentAnimatorStateInfo(0);
		normalized_time = asi.normalizedTime;
		short_name_hash = asi.shortNameHash;
		for(int i = 0; i < 3; ++i){
			asi = manager.f_anim.GetCurrentAnimatorStateInfo(i);
			facial_normalized_time[i]= asi.normalizedTime;
			facial_short_name_hash[i] = asi.shortNameHash;
		}

		float ah = manager.AngleH;
		float av = manager.AngleV;
		Vector2 eye_delta = manager.LookCameraDelta;
		//ここまでコスチュームの変わるコスチュームチェンジャブル
		CharacterCreate ();
		//ここから
		manager.AngleH             = ah;
		manager.AngleV             = av;
		manager.LookCameraDelta    = eye_delta;
		//ここまでコスチュームの変わるコスチュームチェンジャブル
		manager.animator.Play (short_name_hash,0, normalized_time);
		for(int i = 0; i < 3; ++i){
			manager.f_anim.Play(facial_short_name_hash[i],i,facial_normalized_time[i]);
		}
		manager.animator.Update(0);
		manager.SpringBonePositionReset();

		HeadLookInheritance ();
		// Puts every child of the newly built model on the Character layer, as the rest of the
		// view uses that layer.
		Utility.SetLayerAllChildren (manager.transform, LayerMask.NameToLayer("Character"));
	}

	protected virtual void HeadLookInheritance()
	{
		if (fix_eye)
		{
			manager.HeadLook (lock_target_);
			manager.EyeLook (lock_target_);
		} else
		{
			manager.HeadLook (fix_eye_pos );
			manager.EyeLook (fix_eye_pos );
		}
	}

	/// <summary>
	/// The collider is 1.5 tall and centered at 0.75, so it spans local heights 0 to 1.5. It stays
	/// disabled until a subclass enables it.
	/// </summary>
	protected virtual void Awake()
	{
		manager = gameObject.AddComponent<CharacterResourcesManager>();
		manager.shader_high = CharacterResourcesManager.ShadarQuality.kTalk;
		box_collider                = manager.gameObject.AddComponent<BoxCollider>();
		box_collider.size           = new Vector3(0.3f,1.5f,0.3f);
		box_collider.center         = new Vector3(0,0.75f,0f);
		box_collider.enabled        = false;
	}
		
}
