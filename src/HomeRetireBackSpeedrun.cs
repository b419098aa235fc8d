/*
 * Sends the speedrun retire request under a loading screen. It then clears the backup's in-battle
 * scene and revenge flag and saves them before moving on.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;

/// <summary>
/// スピードランのリタイアを行う
/// </summary>
public class HomeRetireBackSpeedrun : MenuPrefabBase
{
	/// <summary>
	/// Created with the object and requested once in Start.
	/// </summary>
	private dungeonRetireAPI			retire_api_					= new dungeonRetireAPI();

	void Start()
	{
		// リクエストを送信する
		retire_api_.Request();

		StartCoroutine(WaitEndAPI());
	}

	private IEnumerator WaitEndAPI()
	{
		// ローディング開始
		GameSystem.instance.loading.play();

		// 利用可能になるまで待機
		while (true)
		{
			// 返ってきているなら抜ける
			if (retire_api_.is_end)
			{
				break;
			}

			yield return null;
		}


		// ローディング終了
		GameSystem.instance.loading.end();
		yield return null;

		GameSystem.instance.backup_system.battle_backup_system_.SetInTheBattleFlag(BACKUP_SCENE.NONE);
		GameSystem.instance.backup_system.battle_backup_system_.SetIsSpeedrunRevenge(false);
		// SaveParam runs after both setters so that the cleared values are the ones stored.
		GameSystem.instance.backup_system.battle_backup_system_.SaveParam();
		yield return null;

		// 次の状態に移行する
		NextState();
	}
}
