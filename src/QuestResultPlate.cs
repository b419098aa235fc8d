/*
 * One result plate: a title chosen by Param.type and a grid of item icons with count-ups. Init
 * sets the title text, then setScroll clears item_list_ and spawns one QuestResultPlateItem per
 * entry under list_root_, seven per row. It sizes the BoxCollider to the rows and returns the
 * plate height, which QuestResultList uses to place the next plate. play and stop work like
 * QuestResultList's one level down, waiting on each item's is_play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestResultPlate : MonoBehaviour
{
	/// <summary>
	/// type indexes the five-entry title table in Init, so only 0 to 4 are valid; list gives one
	/// entry per icon.
	/// </summary>
	public class Param
	{
		public int                                              type;
		public List<QuestResultPlateItem.Param>		list;
	}

	// 変数宣言 ////////////////////////////////
	private bool                                is_play_		= false;
	private IEnumerator                         playEnumerator_	= null;
	[SerializeField]
	private UILabel                             label_title_;
	[SerializeField]
	private GameObject                          list_root_;
	[SerializeField]
	private GameObject                          prefab_item_;
	[SerializeField]
	private BoxCollider                         collider_;
	private List<QuestResultPlateItem>          item_list_      = new List<QuestResultPlateItem>();
	
	public bool is_play{
		get{
			return is_play_;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public float Init( Param in_param, int in_frame )
	{
		// 戻り値
		float ret_size_y = 0f;

		// タイトルのテーブル
		string[] title_text = new string[]{
			"arousal_material"				// 覚醒素材
            ,"costume_material"				// コスチューム強化素材
            ,"weapon_material"				// 武器強化素材
            ,"skill_exp"						// スキル修練ポイント
            ,"weapon_exp"					// 武器熟練ポイント
		};
		
		// タイトルを設定
		label_title_.text = GameSystem.instance.text_manager.GetTextData( title_text[in_param.type] ).text;

		// スクロールを設定
		ret_size_y = setScroll( in_param, in_frame );
		
		return ret_size_y;
	}

	/// <summary>
	/// スクロールを作成
	/// </summary>
	public float setScroll( Param in_param, int in_frame )
	{
		// サイズ
		float ret_size_y = 0f;

		// 項目数
		int item_num = in_param.list.Count;

		// 前回の項目をリストから外す
		item_list_.Clear();

		// 並びの作成
		for( int i = 0; i < item_num; ++i )
		{
			// 行に何個並んでいるか
			float row_size = 65f * ( item_num >= 7 ? ( i < item_num - item_num % 7 ? 6 : item_num % 7 - 1 ) : item_num - 1 );
			
			// 横位置を計算
			float item_pos_x = ( -row_size + 130f * ( i % 7 ) );

			// 縦位置を計算
			float item_pos_y = ( 40f + 140f * ( i / 7 ) );

			// 項目の作成
			PoolSystem pool = GameSystem.instance.pool_system;
			// The position just computed centres each row of up to seven items 130 apart. With 9
			// items, the first seven use row_size 390 (x from -390 to 390) and the last two use 65
			// (x -65 and 65). Row i/7 sits at y -(40 + 140 times the row).
			GameObject target = pool.Spawn("QuestResult", prefab_item_.transform, Vector3.zero, Quaternion.identity, null).gameObject;

			// 親を設定
            target.transform.parent = list_root_.transform;

			// ローカル情報を初期化
			target.transform.localPosition = new Vector3( item_pos_x, -item_pos_y, 0f );
			target.transform.localScale = Vector3.one;
				
			// 初期化
			QuestResultPlateItem plate = target.GetComponent<QuestResultPlateItem>();
			// Each item gets its own Param and the shared frame count, which its play later
			// overrides.
			plate.Init( in_param.list[ i ], in_frame );

			// リストに追加
			item_list_.Add( plate );
		}

		/////////////////////

        // 列数を計算
        int row_num = item_num / 7 + ( item_num % 7 <= 0 ? 0 : 1 );
		
		// サイズを計算
		ret_size_y = ( 40f + 140f * row_num + 10f );

		// コライダーの中心位置を計算
		float collider_center_y = -( (0f) + 140f * row_num * 0.5f );

		// コライダーを設定
		collider_.size = new Vector3( collider_.size.x, ret_size_y, collider_.size.z );
		collider_.center = new Vector3( collider_.center.x, collider_center_y, collider_.center.z );
		
		return ret_size_y;
	}

	// ==================================================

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
		// Cleared here because the stopped coroutine can no longer clear it.
		is_play_ = false;

		// 各種停止
		foreach( QuestResultPlateItem plate in item_list_ )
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
		foreach( QuestResultPlateItem item in item_list_ )
		{
			item.play( in_frame );
		}

		// 項目のプレイが終了まで待つ
		while( true )
		{
			// 初期化
			bool is_item_play = false;

			// フレーム停止中かどうかを参照
			foreach( QuestResultPlateItem item in item_list_ )
			{
				// The wait ends only when no item reports is_play.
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
