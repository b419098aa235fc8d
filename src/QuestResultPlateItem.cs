using UnityEngine;
using System.Collections;

/// <summary>
/// One icon with a count that animates from now to now + add.
/// </summary>
public class QuestResultPlateItem : MonoBehaviour
{
	public class Param
	{
		public int			type;
		public int			now;
		public int			add;
	}

	// 変数宣言 ////////////////////////////////
	private bool					is_play_		= false;
	private IEnumerator				playEnumerator_	= null;
	[SerializeField]
	private UISprite				sprite_icon_;
	[SerializeField]
	private CountAnimation			label_num_;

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
		// アイコンのテーブル
		string[] icon_text = new string[]{
			"icon_awake_01",				// 未覚醒素材
            "icon_evolution_01",   // 武器素材
			"icon_evolution_02",            // 武器素材
			"icon_evolution_03",            // 武器素材
			"icon_evolution_darkness_01",    // 擬態欠片
			"icon_evolution_darkness_02",   // 疑態欠片
			"icon_evolution_darkness_03",	// 疑態欠片
			"icon_evolution_fire_01",		// 進化素材
			"icon_evolution_fire_02",		// 進化素材
			"icon_evolution_fire_03",		// 進化素材
			"icon_evolution_light_01",		// 進化素材
			"icon_evolution_light_02",		// 進化素材
			"icon_evolution_light_03",		// 進化素材
			"icon_evolution_water_01",		// 進化素材
			"icon_evolution_water_02",		// 進化素材
			"icon_evolution_water_03",		// 進化素材
			"icon_evolution_wind_01",		// 進化素材
			"icon_evolution_wind_02",		// 進化素材
			"icon_evolution_wind_03",		// 進化素材
			"icon_experience_01",			// スキル修練
			"icon_experience_02",			// 武器熟練
			"icon_experience_03"			// 武器熟練
		};
		
		// アイコンを設定
		sprite_icon_.spriteName = icon_text[ in_param.type ];

		/////////////////////

		// ラベル数の初期値
		int label_befor	= in_param.now;
		// now + add is int arithmetic and overflows past int.MaxValue.
		int label_add	= in_param.add;

		// ラベル数のアニメーション
		label_num_.now		= label_befor;
		label_num_.end		= ( label_befor + label_add );
		label_num_.frame	= in_frame;
		// Shows the count prefixed with a multiplication sign.
		label_num_.format	= "×#0";
		label_num_.init();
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
		is_play_ = false;
		
		// 各種停止
		label_num_.stop();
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

		// カウントアニメーション
		// frameを再設定
		label_num_.frame = in_frame;
		// frame is set again here because play may pass a different length than Init did;
		// QuestResult uses 30 in Init and 60 in play.
		label_num_.play();

		// 終了待ち
		while( true )
		{
			// フレーム停止中かどうかを参照
			if( label_num_.is_play == false ){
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
