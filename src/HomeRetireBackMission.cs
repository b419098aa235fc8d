/*
 * Sends the mission result request with the session id, an empty friend value and 0. It shows a
 * loading screen until the request ends, then moves on after one frame.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;


/// <summary>
/// ミッションのリタイアを行う
/// </summary>
public class HomeRetireBackMission : MenuPrefabBase
{
	private questResultAPI				result_api_					= new questResultAPI();

	void Start()
	{

		// セッションＩＤを取得する
		string session_id = GameSystem.instance.data_system.user_param.session_id;

		// リクエストを送信する
		// フレンドＩＤの割り当てなし
		result_api_.Request(session_id, "", 0);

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
			if (result_api_.is_end)
			{
				break;
			}

			yield return null;
		}


		// ローディング終了
		GameSystem.instance.loading.end();
		yield return null;

		// 次の状態に移行する
		NextState();

	}
}
