/*
 * Plays the awakening result effect and waits for the menu fade callback before leaving. OnEnter
 * shows the arousal result window, loads the effect and registers OnExeBack on the fade. Three
 * seconds later a coroutine slides the model camera and adds a spring to the fourth spawned
 * effect. When the callback sets is_end_, OnUpdate restores the fade and moves to
 * SelectAwakeEquipState. OnExit removes the added components, releases effects and models, and
 * resets the camera and model depth.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace MenuMemoria
{
	/// <summary>
	/// 覚醒時に流れるエフェクトを表示中のState
	/// </summary>
	public class MemoriaArosalEffectState : MemoriaStateBase
	{
		private List<MenuMoveAnimation> anim_list_ = new List<MenuMoveAnimation>();
		private SpringPosition spring_anim_;
		private bool is_end_ = false;
		private Coroutine delayed_movement = null;

		public MemoriaArosalEffectState()
		{
		}

		public override void OnEnter(MemoriaStateCtrl context)
		{
			context.SetCameraPositionOriginal();

			EnterProcess(context);
			delayed_movement = context.StartCoroutine(SetMoveAnimation(context));
		}

		private IEnumerator SetMoveAnimation(MemoriaStateCtrl context)
		{
			yield return new WaitForSeconds(3f);
			// The camera's x offset scales with the aspect ratio. On a 1920x1080 screen, 1.778 ×
			// -0.691 gives about -1.228.
			float pos_x = (float)Screen.width / (float)Screen.height * -0.691f;

			var camera_anim_ = context.model_camera_.gameObject.AddComponent<MenuMoveAnimation>();
			camera_anim_.SetParam(0f, pos_x, 0);
			camera_anim_.SetSpeed(1.5f);
			camera_anim_.play();
			anim_list_.Add(camera_anim_);

			spring_anim_ = context.effect_controller.spawn_effect_list[3].gameObject.AddComponent<SpringPosition>();
			spring_anim_.target = new Vector3(0.35f, 0.35f);
			spring_anim_.strength = 5f;
			// The handle is cleared once the coroutine has finished, so OnExit stops it only while
			// it is still waiting or running.
			delayed_movement = null;
		}

		public override void OnExit(MemoriaStateCtrl context)
		{
			
			context.SetCameraPositionNatural();

			foreach (var anim in anim_list_)
			{
				UnityEngine.Object.Destroy(anim);
			}
			anim_list_.Clear();
			UnityEngine.Object.Destroy(spring_anim_);

			context.memoria_main.SetResultWindow(TabType.kNone);
			context.SettingEffectPlayCameraLayer(false);
			context.effect_controller.Release();
			if (delayed_movement != null)
				context.StopCoroutine(delayed_movement);
			context.model_initializer.Release();
			context.ChangeModelDepthForEffectState(false);
		}

		public override void OnUpdate(MemoriaStateCtrl context)
		{
			if (is_end_)
            {
                context.memoria_main.menu_fade.fade_in(0);
				context.memoria_main.menu_fade.SetCallBack(null);
                owner.model_initializer.Release();
				SetState(new SelectAwakeEquipState());
			}
		}

		//--以下　演出系--//
		private void EnterProcess(MemoriaStateCtrl context)
		{
			context.memoria_main.SetResultWindow(TabType.kArousal);

			context.SettingEffectPlayCameraLayer(true);

			MemoriaSoundManager.PlaySeArosal();
			context.effect_controller.Load(TabType.kArousal);

			context.memoria_main.menu_fade.SetCallBack(OnExeBack);
		}

		private void OnExeBack()
		{
			is_end_ = true;
		}
	}
}
