/*
 * Fetches the gacha list as a menu state step. Init finds MenuGachaMain and starts its loading
 * animation. The coroutine requests the tutorial list during the newbie tutorial or the regular
 * list otherwise, polls once per frame until the request is done, stops loading, and moves to
 * "Failed" or "Success".
 */
using System.Collections;
using UnityEngine;

public class MenuGachaGetListConnect : MenuPrefabBase 
{
	private MenuGachaMain main_ = null;

	public override void Init()
	{
		GameObject obj = GameObject.Find("MenuGachaMain");
		main_ = obj.GetComponent<MenuGachaMain>();
		main_.PlayLoadingAnim(true);
	
		StartCoroutine(listCoroutine());
	}

	private IEnumerator listCoroutine()
	{
		I_APICommon listAPI_ = null;

		if (GameSystem.instance.tutorial_system.is_newbie_tutorial == false)
		{
			var api = new gatshaGetLotteryListAPI();
			api.Request();
			listAPI_ = api;
		}
		else
		{
			var api = new tutorialGatshaListAPI();
			api.Request();
			listAPI_ = api;
		}

		while (true)
		{
			if (listAPI_.is_end == true)
			{
				break;
			}

			yield return null;
		}

		if (listAPI_.is_error == true)
		{
			main_.StopLoadingAnim(true);

			NextState("Failed");
			yield break;
		}

		main_.StopLoadingAnim(true);
		
		if (GameSystem.instance.tutorial_system.is_newbie_tutorial == false)
		{
			// Outside the tutorial, buttons are turned off before moving on.
			GameSystem.instance.button_system.state = Common.UI.ButtonState.Off;
		}

		NextState("Success");

		yield return null;
	}
}
