/*
 * Runs a four-state boot sequence. Init, Start, Wait and End each advance to the next state on
 * their first update, and each writes its name into currentState_ on entry. The End state waits on
 * a coroutine hosted by GameSystem for the fade to finish, then switches to the Title scene.
 */
using UnityEngine;
using System.Collections;

namespace Boot
{
	public class BootStateCtrl : StateContextBase<BootStateCtrl, BootStateCtrl.BootInitState>
	{
		public class BootInitState : StateBase<BootStateCtrl>
		{
			public override void OnEnter(BootStateCtrl context)
			{
				// Every state records itself on entry so currentState_ always shows the active
				// one.
				context.PushState(this);
			}

			public override void OnUpdate(BootStateCtrl context)
			{
				context.SetState<BootStartState>();
			}
		}

		public class BootStartState : StateBase<BootStateCtrl>
		{
			public override void OnEnter(BootStateCtrl context)
			{
				context.PushState(this);
			}

			public override void OnUpdate(BootStateCtrl context)
			{
				context.SetState<BootWaitState>();
			}
		}

		public class BootWaitState : StateBase<BootStateCtrl>
		{
			public override void OnEnter(BootStateCtrl context)
			{
				context.PushState(this);
			}

			public override void OnUpdate(BootStateCtrl context)
			{
				context.SetState<BootEndState>();
			}
		}

		public class BootEndState : StateBase<BootStateCtrl>
		{
			private System.Action<string> set_scene_;

			public override void OnEnter(BootStateCtrl context)
			{
				context.PushState(this);

				// Wraps the scene switch in a delegate that logs before calling the scene
				// controller.
				set_scene_ = (string scene_name) =>
				{
					Debug.Log("set_scene_");
					GameSystem.instance.scene_ctrl.setScene(scene_name);
				};

				// The coroutine waits for the fade to end plus one frame before switching to
				// Title.
				GameSystem.instance.StartCoroutine(sceneCoroutine());
			}

			public override void OnUpdate(BootStateCtrl context)
			{
			}

			private IEnumerator sceneCoroutine()
			{
				while(false == GameSystem.instance.fade.is_end)
				{
					yield return null;
				}
				yield return null;
				set_scene_("Title");

				yield return null;
			}
		}

		// どのステートなのか情報(テストの確認出来るようにしておく)
		public string currentState_;

		public void PushState(StateBase<BootStateCtrl> type)
		{
			// Drops the "BootStateCtrl+" part of the nested type name, so BootStartState is stored
			// as "Boot.BootStartState".
			currentState_ = type.GetType().ToString().Replace("BootStateCtrl+", string.Empty);
		}
	}

}
