using UnityEngine;
using System.Collections;

public class RaidStateCtrl : ArgumentalStateContextBase<RaidStateCtrl>
{
	[SerializeField]
	private RaidMain
		main_;
	public RaidMain main{ get{ return main_; } }

	protected override StateBase CreateFirstState()
	{
		return new RaidInitState();
	}

	/// <summary>
	/// 最初のステート
	/// </summary>
	public class RaidInitState : StateBase
	{
		public override void OnEnter(RaidStateCtrl context)
		{
			// The top data is asked for first; the scene fades in once it has come.
			var top_data_api = new getRaidTopDataAPI();
			top_data_api.on_succeeded += (WebClient.API.raid.getRaidTopDataResponse res) =>
			{
				context.StartCoroutine(StartScene(res));
			};
			top_data_api.Request();
		}

		private IEnumerator StartScene( WebClient.API.raid.getRaidTopDataResponse res )
		{
			var fade = GameSystem.instance.fade;
			fade.fade_in();

			while(fade.is_end == false)
			{
				yield return null;
			}

			// Moves to the top state only after the fade-in has finished.
			owner.SetState(new RaidStateCtrl.RaidTopState());
		}
	} // public class RaidInitState : StateBase

	/// <summary>
	/// 作戦のステート
	/// </summary>
	public class RaidSortieState : StateBase
	{
		public override void OnEnter(RaidStateCtrl context)
		{

		}

		private void SetSortieScene()
		{
			// The sortie scene sets the type to Top, and the back key then returns to
			// RaidTopState.
			owner.main.type = RaidMain.SceneType.Top;
			game_system.button_system.back_key.Push(BackState);
			game_system.button_system.back_key.enabled = true;
		}

		private void BackState()
		{
			owner.SetState(new RaidStateCtrl.RaidTopState());
		}

		public override void OnExit(RaidStateCtrl context)
		{
			var back_key = game_system.button_system.back_key;
			// Pops the handler pushed in SetSortieScene; if nothing was pushed, this pops another
			// screen's handler.
			back_key.Pop();
			back_key.enabled = false;
		}

		public override void OnUpdate(RaidStateCtrl context)
		{

		}
	} // public class RaidSortieState : StateBase

	/// <summary>
	/// トップのステート
	/// </summary>
	public class RaidTopState : StateBase
	{
		public void DebugGoSortie(bool flag)
		{
			owner.main.type = RaidMain.SceneType.Sortie;
		}

		public override void OnEnter(RaidStateCtrl context)
		{
			// Pushed here and popped in OnExit; the back key leaves the raid for home.
			game_system.button_system.back_key.Push(context.main.BackScene);
			game_system.button_system.back_key.enabled = true;

			// The boss list turns the buttons on once it has come.
			new getRaidBossListAPI().Request();
		}

		public override void OnExit(RaidStateCtrl context)
		{
			// Pops the back key on exit, so whatever entered this state must have pushed one.
			var back_key = game_system.button_system.back_key;
			back_key.Pop();
			back_key.enabled = false;
		}

		public override void OnUpdate(RaidStateCtrl context)
		{
			// Every scene type currently does nothing per frame.
			switch(context.main.type)
			{
			case RaidMain.SceneType.Top:
				break;
			case RaidMain.SceneType.Sortie:
				break;
			case RaidMain.SceneType.Resucue:
				break;
			case RaidMain.SceneType.Ranking:
				break;
			}
		}
	} // public class RaidTopState : StateBase
} // public class RaidStateCtrl : ArgumentalStateContextBase<RaidStateCtrl>
