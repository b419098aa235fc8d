/*
 * Fetches the lineup of the selected gacha: the coroutine requests select_lineup_id, polls once
 * per frame until the API ends, stops loading, and moves to "Failed" or "Success".
 */
using System.Collections;
using UnityEngine;

public class MenuGachaLineupConnect : MenuPrefabBase 
{
	private MenuGachaMain main_ = null;
	private gatshaGetLineupAPI lineupAPI_ =  new gatshaGetLineupAPI();

	public override void Init()
	{
		Debug.Log("MenuGachaLineupConnect Init");
		GameObject obj = GameObject.Find("MenuGachaMain");
		main_ = obj.GetComponent<MenuGachaMain>();
		// Unlike the list and lottery steps, the loading calls here pass false.
		main_.PlayLoadingAnim(false);
	
		StartCoroutine(listCoroutine());
	}

	private IEnumerator listCoroutine()
	{
		int lineup_id  =  GameSystem.instance.data_system.gacha_system.select_lineup_id;
		lineupAPI_.Request(lineup_id);
		while (true)
		{
			if (lineupAPI_.is_end == true)
			{
				break;
			}
			yield return null;
		}

		if (lineupAPI_.is_error == true)
		{
			main_.StopLoadingAnim(false);
			NextState("Failed");
			yield break;
		}
		main_.StopLoadingAnim(false);
		NextState("Success");

		yield return null;
	}
}
