/*
 * Base for popups that fade in a backdrop and gate input while an open or close animation plays.
 * Awake builds the backdrop and sorts it behind the window's content. Open saves the ButtonSystem
 * state and disables input; once the animation ends, it applies state_on_completely_opened and
 * registers OnBackKey. Close reverses the animation, disables input and pops the back key handler;
 * when the animation finishes, it restores the saved state and runs close_callback_ and the
 * one-shot callback. Each step notifies the tutorial system with the type name plus a suffix.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class WindowLikeUIBase : MonoBehaviour
{
	#region NON_SERIALIZED

	private string indicator_path_ = "Prefabs/PopupFade";
	/// <summary>
	/// Flips immediately on Open and Close and guards against repeated calls, whereas is_open stays
	/// true until the close animation has ended.
	/// </summary>
	protected bool internal_open_status_ = false;
	protected Transform fade_ = null;
	private BoxCollider fade_collider_ = null;
	protected WindowCallBack close_callback_ = null;
	protected ButtonState original_button_state;
	protected bool original_back_key_state;


	#endregion
	#region SERIALIZE_FIELDS

	[SerializeField] private int mask_depth = -1;
	[SerializeField] protected BaseAnimation _animation;

	#endregion
	#region PROPERTIES

	public event WindowCallBack close_callback
	{
		add { close_callback_ += value; }
		remove { close_callback_ -= value; }
	}
	public bool is_open{ get; protected set; }	// 開いている扱い、もしくは開いていく途中（Openを呼び出した時点でtrue）

	protected GameSystem game_system { get { return GameSystem.instance; } }
	protected ButtonSystem button_system { get { return game_system.button_system; } }

	protected abstract ButtonState state_on_completely_opened { get; }
	protected virtual string se_on_open { get { return string.Empty; } }

	#endregion

	public virtual void Awake()
	{
		//フェードを生成
		GameObject fade_prefab = (GameObject)Resources.Load(indicator_path_);
		if(fade_prefab != null)
		{
			GameObject fade_object = Instantiate(fade_prefab);
			fade_ = fade_object.transform;
			fade_.parent = this.transform;
			fade_.localScale = Vector3.one;
			fade_.localPosition = Vector3.zero;
            // Moves the backdrop and all its children onto this window's layer when the layers
            // differ.
            if (fade_object.layer != this.gameObject.layer)
            {
                fade_object.layer = this.gameObject.layer;
                NGUITools.SetChildLayer(fade_object.transform, fade_object.layer);
            }
			fade_collider_ = fade_.GetComponent<BoxCollider>();
			
		}
		
		//フェードの階層調整
		
		//独自マスク
		if(mask_depth > 0)
		{
			// A positive mask_depth sets the backdrop widget's depth directly and disables the
			// backdrop's own panel, skipping the automatic depth sorting below.
			UIWidget mask_image = fade_.GetComponentInChildren<UIWidget>();
			mask_image.depth = mask_depth;

			//自身はフェードを表示しない
			UIPanel panel = fade_.GetComponent<UIPanel>();
			panel.enabled = false;
			return;
		}
		
		//子のパネルより後ろに
		UIPanel target_panel = this.GetComponentInChildren<UIPanel>();
		if(target_panel != null)
		{
			int tamano_panel_depth = target_panel.depth;
			// Places the backdrop one below the child panel: a panel at depth 5 puts the backdrop
			// at 4.
			fade_.GetComponent<UIPanel>().depth = tamano_panel_depth -1;
		}else
		{
			//子のウィジットより後ろに
			UIWidget target_image = this.GetComponentInChildren<UIWidget>();
			if(target_image != null)
			{
				int tamano_image_depth = target_image.depth;
				fade_.GetComponent<UIPanel>().depth = tamano_image_depth -1;
			}
		}
		
	}
	
	public virtual void Open()
	{
		Open(null);
	}
	
	public virtual void ChangeFadeCollider(bool flag)
	{
		if(fade_collider_ != null)
		{
			fade_collider_.enabled = flag;
		}
	}
	
	public virtual void Open(WindowCallBack one_shot_on_open)
	{
		// The backdrop collider is enabled even when the window is already open.
		ChangeFadeCollider(true);

		if(internal_open_status_ == true) return;
		GameSystem.instance.tutorial_system.Call_OnCommunicationEnded (GetType ().Name + "_OPEN");
		//ここがOpen処理
		internal_open_status_ = true;
		is_open = true;
		
		if(! string.IsNullOrEmpty(se_on_open)){
			GameSystem.instance.sound_ctrl.PlaySE(se_on_open,false);
		}

		_animation.setTimeAt(_animation.start_time);
		_animation.play();

		original_button_state = button_system.state;
		original_back_key_state = button_system.back_key.enabled;
		// Input stays off for the whole opening animation; RevertStatus restores the saved state
		// after closing.
		button_system.state = ButtonState.Off;
        button_system.back_key.enabled = false;
		
		// Delegate addition tolerates a null one-shot, so SetStateAsCompletelyOpened runs after it
		// either way.
		StartCoroutine(AnimationWait( one_shot_on_open + SetStateAsCompletelyOpened));
	}

	protected virtual void SetStateAsCompletelyOpened()
	{
		button_system.state = state_on_completely_opened;
		button_system.back_key.enabled = true;
		button_system.back_key.Push( OnBackKey );

		GameSystem.instance.tutorial_system.Call_OnCommunicationEnded (GetType ().Name + "_OPENED");
	}

	public virtual void Close()
	{
		Close(null);
	}
	
	public virtual void Close(WindowCallBack one_shot_on_close)
	{
		if(internal_open_status_ == false) return;
		GameSystem.instance.tutorial_system.Call_OnCommunicationEnded (GetType ().Name + "_CLOSE");
		internal_open_status_ = false;
		_animation.reverse();

		button_system.state = ButtonState.Off;
        button_system.back_key.enabled = false;
		button_system.back_key.Pop();
		// Runs in this order after the reverse animation ends: RevertStatus, then close_callback_
		// subscribers, then the one-shot callback.
		StartCoroutine(AnimationWait(RevertStatus + close_callback_ + one_shot_on_close));
	}
	
	public CustomYieldInstruction WaitForClose()		//アニメーション終了待ち受け型ドアが閉まって終了
	{
		// Polls is_open, so the wait ends only after RevertStatus at the end of the close
		// animation.
		return new WaitWhile( () => { return is_open;} );
	}

	protected virtual void RevertStatus()
	{
		button_system.state = original_button_state;
        button_system.back_key.enabled = original_back_key_state;
		is_open = false;
		GameSystem.instance.tutorial_system.Call_OnCommunicationEnded (GetType ().Name + "_CLOSED");
	}
	
	protected virtual IEnumerator AnimationWait(WindowCallBack on_end)
	{
		yield return new WaitUntil( _animation.isEnd );//アニメーション待ち
		
		if(on_end != null)
			on_end();
	}

	protected virtual void OnBackKey()
	{
	}

	protected virtual void OnSpawned()
	{
		_animation.setTimeAt(_animation.start_time);
	}

	protected virtual void OnDespawned()
	{
		// Drops all subscribers, so a reused instance starts without earlier listeners.
		close_callback_ = null;
	}


}
