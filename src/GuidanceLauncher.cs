/*
 * Replays one guidance entry on request, initializing guidance flags first if they are not loaded
 * yet. While the replay runs, it turns buttons off and disables the back key, then restores both
 * afterwards. Every system is reached through the GameSystem singleton.
 */
using UnityEngine;
using System.Collections;
using Common.UI;
using Tutorial;

public class GuidanceLauncher : MonoBehaviour
{
	public int target_guidance_id;

	public void Launch()
	{
		// A second launch during a replay is dropped, so it cannot record the already-disabled
		// state as the state to restore.
		if(tuto_sys.is_replaying_guidance)
		{
			return;
		}

		if(tuto_sys.is_guidance_loaded)
		{
			coroutine_manager.Run(WaitEnd(target_guidance_id));
		}
		else
		{
			coroutine_manager.Run(WaitInitialize(target_guidance_id));
		}
	}

    private IEnumerator WaitInitialize(int guidance_id)
	{
		yield return tuto_sys.InitializeGuidanceFlag();

		coroutine_manager.Run(WaitEnd(guidance_id));
	}
	private IEnumerator WaitEnd(int id)
	{
		// Both settings are captured before disabling them, so they can be put back once the
		// ReplayGuidance coroutine finishes.
		var ori_state = button_sys.state;
		var ori_back_active = button_sys.back_key.enabled;

		button_sys.state = ButtonState.Off;
		button_sys.back_key.enabled = false;
		yield return tuto_sys.ReplayGuidance(id);
		button_sys.state = ori_state;
		button_sys.back_key.enabled = ori_back_active;
	}

	void StartLoadEffect()
	{
		loading_effect.play();
	}

	void StopLoadEffect()
	{
		loading_effect.end();
	}

	GameSystem game_system{ get { return GameSystem.instance; } }
	CoroutineManager coroutine_manager{ get { return game_system.coroutine_manager; } }
	ButtonSystem button_sys { get { return game_system.button_system; } }
	TutorialSystem tuto_sys { get { return game_system.tutorial_system; } }
	Loading loading_effect { get { return game_system.loading; } }
}
