/*==========================================================================================
チャレンジ情報取得API
==========================================================================================*/

using UnityEngine;
using WebClient;
using WebClient.API;
using WebClient.API.achievement;

public class ChallengeGetInfoAPI : MenuPrefabBase
{
	private ChallengeAPI.ChallengeGetInfoAPI api_ = new ChallengeAPI.ChallengeGetInfoAPI();

	private ChallengeMain main_;

	// Use this for initialization
	private void OnSpawned ()
	{
		// Buttons stay off until the request finishes; SetNextState then turns them back on as
		// Window or Normal.
		GameSystem.instance.button_system.state = ButtonState.Off;

		// 親スクリプトを取得
		if (main_ == null)
		{
			// 画面中央の配置オブジェクトを取得
			GameObject baseObj = GameObject.Find("MenuChallengeMain");
			// The lookup runs only while main_ is null, so later spawns reuse the cached
			// component.
			main_ = baseObj.GetComponent<ChallengeMain>();
		}

		GameSystem.instance.loading.play();

		api_.on_succeeded += OnSuccess;
		api_.on_failed += OnFailure;
		api_.on_end += () => {
			GameSystem.instance.loading.end();
		};

		// The request sends the achievement id that the ChallengeMain component on the screen
		// currently holds.
		api_.Request (main_.achievement_id_);
	}

	private void OnSuccess(getInfoResponse res)
	{
		SetNextState(ButtonState.Window, "Success");
	}

	private void OnFailure(ErrorClass in_error)
	{
		SetNextState(ButtonState.Normal, "Failure");
	}

	/// <summary>
	/// The button state is set before the state change, so the next state already sees the new
	/// button mode.
	/// </summary>
	private void SetNextState(ButtonState state, string state_name)
	{
		GameSystem.instance.button_system.state = state;
		NextState (state_name);
	}

	private void OnDespawned()
	{ 
		// Removing these handlers keeps a reused instance from reacting twice to the next request.
		api_.on_succeeded -= OnSuccess;
		api_.on_failed -= OnFailure;
	}
}
