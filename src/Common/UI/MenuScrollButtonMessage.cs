/*
 * Turns a press on a button inside a drag-scroll list into a message sent to a target object, with
 * separate targets and method names for a plain tap, for repeats during a long tap, and for the
 * release that ends a long tap. push decides between the plain send and the long-tap-end send,
 * while the ButtonLongTap base calls SendLongTap. All three send paths share GameSystem's
 * button_manager.send_button_ flag: each send sets it, and none sends while it is set. OnDrag and
 * Update work as a pair: a drag on the scroll view disables the collider, and Update turns it back
 * on once dragging stops.
 */
using UnityEngine;
using Common.UI;

namespace Common.UI
{
	public class MenuScrollButtonMessage : ButtonLongTap, Common.UI.IButtonSound
	{
		/// <summary>ドラッグフラグ</summary>
		private bool isDrag = false;
		
		/// <summary>通常時 押して離したときに送る先のオブジェクト</summary>
		[SerializeField]
		public GameObject target_;
		
		/// <summary>通常時 押して離したときに送る先のコリジョン</summary>
		[SerializeField]
		public BoxCollider collider_;
		
		/// <summary>ロングタップ中 押して離したときに送る先のオブジェクト</summary>
		[SerializeField]
		private GameObject target_longTap_;
		
		/// <summary>ロングタップ終了時 押して離したときに送る先のオブジェクト</summary>
		[SerializeField]
		private GameObject target_longTapEnd_;

		/// <summary>ドラッグスクロールビューの参照</summary>
		[SerializeField]
		public MenuDragScrollView scroll_view_;
		
		/// <summary>通常時 押して離したときに送る先の関数名</summary>
		[SerializeField]
		public string functionName_ = string.Empty;
		
		/// <summary>ロングタップ中 押して離したときに送る先の関数名</summary>
		[SerializeField]
		private string functionName_longTap_ = string.Empty;
		
		/// <summary>ロングタップ終了時 押して離したときに送る先の関数名</summary>
		[SerializeField]
		private string functionName_longTapEnd_ = string.Empty;
		
		/// <summary>SE</summary>
		[SerializeField]
		private string sound_on_push_ = string.Empty;
		
		/// <summary>ロングタップまで押して離したとき</summary>
		public override bool push()
		{
			// The base decides whether this release counts as a push; nothing is sent when it
			// returns false.
			bool ret = base.push ();
			
			if(ret)
			{
				// A release during a running long tap only ends the long tap, so neither the push
				// sound nor the normal message fires in that case.
				if(IsLongTapExecuting() == false)
				{
					if(sound_on_push_ != string.Empty)
					{
						GameSystem.instance.sound_ctrl.PlaySE (sound_on_push_);
					}
					Send();
				}
				else
				{
					SendLongTapEnd();
				}
			}
			
			return ret;
		}
		
		/// <summary>ロングタップ中に送信</summary>
		public override void SendLongTap ()
		{
			// An unset method name means no long-tap message; a missing target falls back to this
			// object and is cached in the field.
			if(functionName_longTap_ == string.Empty) return;
			if(target_longTap_ == null)
			{
				target_longTap_ = gameObject;
			}
			
			if(GameSystem.instance.button_manager.send_button_)
			{
				return;
			}
			
			// The flag is set before sending, so any other button that tries to send afterwards is
			// blocked until the flag is cleared.
			GameSystem.instance.button_manager.send_button_ = true;
			target_longTap_.SendMessage(functionName_longTap_);
		}
		
		/// <summary>ロングタップ終了時に送信</summary>
		public override void SendLongTapEnd ()
		{
			// The long-tap flag is cleared before the early return, so the long tap ends even when
			// no end handler is set.
			longtap_flag_ = false;
			if(functionName_longTapEnd_ == string.Empty) return;
			if(target_longTapEnd_ == null)
			{
				target_longTapEnd_ = gameObject;
			}
			
			if(GameSystem.instance.button_manager.send_button_)
			{
				return;
			}
			
			GameSystem.instance.button_manager.send_button_ = true;
			target_longTapEnd_.SendMessage(functionName_longTapEnd_);
		}
		
		/// <summary>押された時の色付け処理</summary>
		public override void OnPress(bool isPressed)
		{
			base.OnPress (isPressed);
		}
		
		/// <summary>スクロール時の色付け解除</summary>
		public void OnDrag()
		{
			// Runs only while the scroll view is really being dragged: the collider is disabled so
			// the drag cannot end as a tap, and the pressed look is released.
			if(scroll_view_.scrollView != null && scroll_view_.scrollView.isDragging)
			{
				collider_.enabled = false;
				isDrag = true;
				OnPress (false);
			}
		}
	
		/// <summary>スクロールが終わったら戻すよ・・・</summary>
		public override void Update()
		{
			// Once dragging stops, the collider is restored before the base update runs its own
			// long-tap handling.
			if(scroll_view_.scrollView != null && !scroll_view_.scrollView.isDragging && isDrag)
			{
				collider_.enabled = true;
				isDrag = false;
			}
			base.Update ();
		}
		
		/// <summary>送る(クロージャー)</summary>
		private void Send()
		{
			if(string.IsNullOrEmpty (functionName_)) return;
			if(target_ == null)
			{
				target_ = gameObject;
			}
			
			if(GameSystem.instance.button_manager.send_button_)
			{
				return;
			}
			
			GameSystem.instance.button_manager.send_button_ = true;
			// Unlike the long-tap sends, this one passes the button's GameObject as the argument
			// and does not require a receiver, so an unmatched method name is silently ignored.
			target_.SendMessage(functionName_, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		
		/// <summary>押したときのSE再生用</summary>
		public string sound_on_push
		{
			get
			{
				return this.sound_on_push_;
			}
		}
	}
}
