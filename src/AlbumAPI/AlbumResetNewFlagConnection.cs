/*
 * Resets the NEW flag for the still currently held by AlbumMain. It shows the loading UI, sends
 * the request with that still id and polls it until it ends. On error it switches to "Failure";
 * otherwise it removes the NEW icons through AlbumPlateManager and switches to "Success".
 */
using UnityEngine;
using System.Collections;
using WebClient.AlbumAPI;
using ManageIdTable;

namespace AlbumAPI
{
	public class AlbumResetNewFlagConnection : MenuPrefabBase {
	
		/**************************
		* メンバ変数
		***************************/
		private ResetNewFlagAPI api_ = new ResetNewFlagAPI();

		/**************************
		* オブジェクト初期化時に呼ばれる
		***************************/
		void OnSpawned ()
		{
			// NEWフラグのリセット
			StartCoroutine(WaitConnectionEnd());
		}
	
		/**************************
		* 通信が終わった場合に呼ばれる
		***************************/
		private IEnumerator WaitConnectionEnd ()
	    {
			// AlbumMain is found by object name and supplies still_id_, the id sent with the reset
			// request, so that object must be in the scene when this runs.
			GameObject obj = GameObject.Find("AlbumMain");
			AlbumMain main = obj.GetComponent<AlbumMain>();

			// 待機UI起動
			GameSystem.instance.loading.play();

			// APIリクエストを投げる
			api_.Request(main.still_id_);
	               
			// Polls once per frame until the request reports is_end.
			while ( true ) {
	        	
				if( api_.is_end ) {
					break;
				}
				yield return null;
			}
	        
			yield return null;

			if(api_.is_error) {
				// エラーの場合はサーバー障害画面へ
				NextState("Failure");
			}
			else {
				// The NEW icons are removed only after a successful reset, so they stay visible
				// when the server call fails.
				GameObject      album_manager_ = GameObject.Find("AlbumManager");				
				AlbumPlateManager    plate_manager_ = album_manager_.GetComponent<AlbumPlateManager>();
				plate_manager_.RemoveNewIcon();

				// 次のステートに状態遷移
				NextState("Success");
			}
		}
	}
}
