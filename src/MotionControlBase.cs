using UnityEngine;

//--------------------------------------
/// <summary>
/// モーションコントロール.
/// Plays a character's body motions (animator states by name) and face motions (face animator:
/// eye 1xx on layer 0, eyebrow 2xx on layer 1, mouth 3xx on layer 2), and remembers the loop and
/// the mouth that played last.
/// </summary>
//--------------------------------------
public class MotionControlBase : MonoBehaviour
{
	const int	FACE_MOUTH_CLOSE	= 300;		//!< 口を閉じた表情

	public Animator		animator;							//!< 体のアニメーター
	public Animator		face_animator_;						//!< 顔のアニメーター
	public Transform	modelTransform;						//!< モデル
	public Transform	bodyRootTransform;					//!< 体の基点

	public bool			PlayigAnimation				= false;	//!< モーション再生中
	public bool			override_idle_face_smile	= false;	//!< 待機中は笑顔にする
	public string		pre_play_state_name			= string.Empty;	//!< 最後に再生したモーション
	public int			pre_play_mauth_id			= FACE_MOUTH_CLOSE;	//!< 最後に再生した口

	bool				use_root_motion_			= false;	//!< モーションでモデルを動かすか

	//--------------------------------------
	/// <summary>
	/// 初期化. in_root_motion: whether the motions move the model.
	/// </summary>
	//--------------------------------------
	protected void Initialization( bool in_root_motion )
	{
		use_root_motion_ = in_root_motion;
		if( animator == null )
		{
			animator = GetComponent<Animator>();
		}
		if( animator != null )
		{
			animator.applyRootMotion = use_root_motion_;
		}
	}

	//--------------------------------------
	/// <summary>
	/// モーション再生 (from its start). in_rebind first puts the model back in its bind pose.
	/// </summary>
	//--------------------------------------
	public virtual void AnimatorPlay( string in_name, bool in_rebind = true )
	{
		pre_play_state_name = in_name;
		if( in_rebind )
		{
			animator.Rebind();
		}
		animator.Play( in_name, 0, 0.0f );
	}

	/// <summary>
	/// モーション再生 (from a random point, so characters with the same motion don't move alike).
	/// </summary>
	public void AnimatorPlayRandom( string in_name )
	{
		pre_play_state_name = in_name;
		animator.Play( in_name, 0, Random.value );
	}

	public void AnimatorCrossFade( string in_name, float in_fade )
	{
		pre_play_state_name = in_name;
		animator.CrossFade( in_name, in_fade );
	}

	public void AnimatorCrossFadeRandom( string in_name, float in_fade )
	{
		pre_play_state_name = in_name;
		animator.CrossFade( in_name, in_fade, 0, Random.value );
	}

	public void AnimatorPlaySpeedChange( float in_speed )
	{
		animator.speed = in_speed;
	}

	/// <summary>
	/// Goes back to the motion that played last (after a one-off motion has ended).
	/// </summary>
	public void PlayEndLoopAnimation()
	{
		AnimatorCrossFade( pre_play_state_name, 0.3f );
	}

	public bool IsPlay( string in_name )
	{
		return animator.GetCurrentAnimatorStateInfo( 0 ).IsName( in_name );
	}

	/// <summary>
	/// 現在のモーションの時間. in_remain gives what is left of it, else how far it has played.
	/// </summary>
	public float GetMotionTime( bool in_remain )
	{
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo( 0 );
		float played = info.length * info.normalizedTime;
		return in_remain ? info.length - played : played;
	}

	//--------------------------------------
	/// <summary>
	/// 表情. in_id: 1xx eye, 2xx eyebrow, 3xx mouth.
	/// </summary>
	//--------------------------------------
	public void FaceCrossFade( int in_id, float in_fade )
	{
		int layer = in_id / 100 - 1;
		if( layer == 2 )
		{
			pre_play_mauth_id = in_id;
		}
		if( face_animator_ != null )
		{
			face_animator_.CrossFade( in_id.ToString(), in_fade, layer );
		}
	}

	/// <summary>
	/// 口が動いているか.
	/// </summary>
	public bool is_talk
	{
		get { return pre_play_mauth_id != FACE_MOUTH_CLOSE; }
	}
}
