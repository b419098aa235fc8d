/*
 * Builds the scrolling list of result plates and plays them together. setScroll spawns one plate
 * per Param under scroll_ and stacks them downward by each plate's returned height. play restarts
 * a coroutine that starts every plate and keeps is_play true until no plate is still playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestResultList : MonoBehaviour
{
	public class Param
	{
		public List<QuestResultPlate.Param>		list;
	}

	// 変数宣言 ////////////////////////////////
	private bool								is_play_		= false;
	private IEnumerator							playEnumerator_	= null;
	[SerializeField]
	private GameObject							scroll_;
	[SerializeField]
	private GameObject							prefab_item_;
	private List<QuestResultPlate>              item_list_      = new List<QuestResultPlate>();

	public bool is_play{
		get{
			return is_play_;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( Param in_param, int in_frame )
	{
		// スクロールを設定
		setScroll( in_param, in_frame );
	}

	/// <summary>
	/// スクロールを作成
	/// </summary>
	public void setScroll( Param in_param, int in_frame )
	{
		// 初期値
		float add_pos_y = 30.0f;

		// 項目の作成
		foreach( QuestResultPlate.Param param in in_param.list )
		{
			// 初期化
			PoolSystem pool = GameSystem.instance.pool_system;
			// QuestResult.Init creates the "QuestResult" pool tag before it calls Init here.
			GameObject target = pool.Spawn("QuestResult", prefab_item_.transform, Vector3.zero, Quaternion.identity, null).gameObject;
			QuestResultPlate plate = target.GetComponent<QuestResultPlate>();

			// 親を設定
            target.transform.parent = scroll_.transform;

			// ローカル情報を初期化
            target.transform.localPosition = new Vector3( 0f, add_pos_y, 0f );
            // The first plate sits at y 30, and each next one moves down by the height its
            // predecessor's Init returns. A one-item plate returns 190, so the second plate lands
            // at -160.
            target.transform.localScale = Vector3.one;

			// リストに追加
			item_list_.Add( plate );

			// 初期化
			add_pos_y -= plate.Init( param, in_frame );
		}
	}

	#region 演出用のコルーチン
	/// <summary>
	/// 演出の開始Call
	/// </summary>
	public void play( int in_frame )
	{
		// コルーチンを停止
		stopCoroutine();
		
		// コルーチンリクエストを生成
		playEnumerator_ = playCoroutine( in_frame );
		StartCoroutine(playEnumerator_);
	}

	/// <summary>
	/// 演出の停止
	/// </summary>
	public void stop()
	{
		// コルーチンを停止
		stopCoroutine();
		// Cleared here because the halted coroutine will never reach its own reset.
		is_play_ = false;

		// 各種停止
		foreach( QuestResultPlate plate in item_list_ )
		{
			plate.stop();
		}
	}

	/// <summary>
	/// コルーチンを停止
	/// </summary>
	private void stopCoroutine()
	{
		// コルーチンを停止
		if( playEnumerator_ != null )
		{
			StopCoroutine(playEnumerator_);
			playEnumerator_ = null;
		}
	}

	/// <summary>
	/// コルーチンを作成
	/// </summary>
	private IEnumerator playCoroutine( int in_frame )
	{
		// プレイ開始
		is_play_ = true;

		// 項目をスタート準備
		foreach( QuestResultPlate item in item_list_ )
		{
			item.play( in_frame );
		}

		// 項目のプレイが終了まで待つ
		while( true )
		{
			// 初期化
			bool is_item_play = false;

			// フレーム停止中かどうかを参照
			foreach( QuestResultPlate item in item_list_ )
			{
				// Any plate still playing keeps the wait going.
				if( item.is_play == true ){
					is_item_play = true;
				}
			}

			// 終了判定
			if( is_item_play == false ){
				break;
			}

			// フレーム待ち
			yield return null;
		}
		
		// プレイ終了
		is_play_ = false;

		// フレーム待ち
		yield return null;
	}
	#endregion
}
