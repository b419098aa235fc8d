/*
 * Sends an album list request when the object is spawned and polls it from a coroutine. When the
 * request ends, the menu moves to the "Failure" state if the request reported an error, otherwise
 * to "Success".
 */
using UnityEngine;
using System.Collections;
using WebClient.AlbumAPI;
using ManageIdTable;

namespace AlbumAPI
{
	public class AlbumGetListConnection : MenuPrefabBase {
	
		/**************************
		* メンバ変数
		***************************/
		private GetAlbumListAPI api_ = new GetAlbumListAPI();

		/**************************
		* オブジェクト初期化時に呼ばれる
		***************************/
		void OnSpawned ()
		{
			// アルバムリストの取得
			StartCoroutine(WaitConnectionEnd());
		}
	
		/**************************
		* 通信が終わった場合に呼ばれる
		***************************/
		private IEnumerator WaitConnectionEnd ()
	    {
			// APIリクエストを投げる
			api_.Request();
	               
			// Yields one frame per pass until the request sets is_end; there is no timeout, so the
			// coroutine waits for as long as the request runs.
			while ( true ) {
	        	
				if( api_.is_end ) {
					break;
				}
				yield return null;
			}
	        
			yield return null;

			// is_error is read one frame after is_end, so the finished request decides which state
			// follows.
			if(api_.is_error) {
				// エラーの場合はサーバー障害画面へ
				NextState("Failure");
			}
			else {
				// 次のステートに状態遷移
				NextState("Success");
			}
		}
	}
}
