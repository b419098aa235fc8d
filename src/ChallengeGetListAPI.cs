/*==========================================================================================
チャレンジ一覧取得API
==========================================================================================*/

using UnityEngine;
using WebClient;
using WebClient.API;
using WebClient.API.achievement;

public class ChallengeGetListAPI : MenuPrefabBase
{
	private ChallengeAPI.ChallengeGetListAPI api_ = new ChallengeAPI.ChallengeGetListAPI();

	// Use this for initialization
	private void OnSpawned ()
	{
		// Handlers are added on every spawn; OnDespawned removes them again.
		api_.on_succeeded += OnSuccess;
		// The failure handler is a named method, so OnDespawned can unsubscribe it.
		api_.on_failed += OnFailure;

		api_.Request ();
	}

	private void OnSuccess(getListResponse res)
	{
		GameObject manager = GameObject.Find("ChallengeManager");
		// If no ChallengeManager object is found, the plates are not refreshed, but the flow still
		// moves on to "Success".
		if (manager != null) {
			ChallengeManager script = manager.GetComponent<ChallengeManager>();
			script.RenewPlate();

            // 一覧取得後、リワード取得の待ち状態に入る
            script.WaitRewardGet();
        }

        NextState("Success");
	}

	private void OnFailure(ErrorClass in_error)
	{
		NextState("Failure");
	}

	private void OnDespawned()
	{ 
		// Unsubscribing here matches the subscriptions made in OnSpawned, so a respawn does not
		// register the handlers twice.
		api_.on_succeeded -= OnSuccess;
		api_.on_failed -= OnFailure;
	}
}
