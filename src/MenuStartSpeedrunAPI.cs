/*
 * Menu step for the speedrun start call. Start moves straight to "Success". The private coroutine
 * sends a start-dungeon request for the current mission, then goes to "Success" or "Failure"
 * according to the API's error flag.
 */
using UnityEngine;
using System.Collections;
using ConnectSetting;

/// <summary>
/// スピードラン内でのAPIコネクションを機能させるメニュー
/// </summary>
public class MenuStartSpeedrunAPI : MenuPrefabBase
{
	GameSystem game_system_;
	startDungeonAPI start_dungeon_api_ = new startDungeonAPI();
	
	void Start() {
		NextState("Success");
	}
	
	/// <summary>
	/// サーバにリクエストを送る
	/// </summary>
	private void Request()
	{
		var data = game_system_.data_system.quest_data_system;
		
		var mission_id = data.mission_id;
		
		start_dungeon_api_.Request(mission_id);
	}
	
	/// <summary>
	/// Sends the request, polls is_end once per frame, then branches on is_error.
	/// </summary>
	private IEnumerator StartCoroutine()
	{
		Request();
		
		//通信待ち
		while(true) {
			// 通信終了で抜ける
			if(start_dungeon_api_.is_end) {
				break;
			}
			
			yield return null;
		}
		
		//エラーじゃなければ正常終了
		if(!start_dungeon_api_.is_error) {
			NextState("Success");
			
		} else {
			NextState("Failure");


		}
		
		yield return null;
	}
}
