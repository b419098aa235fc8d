/*
 * Drives the quest result panel. Init, called from Start, creates the "QuestResult" pool tag, sets
 * the title text, and builds parameters for the EXP, coin, battle and item-list sections. It
 * initialises each assigned section, hides body_ and starts testCoroutine. open, close and play
 * each start a coroutine that clears its flag, runs the frame/title animations or the section
 * count-ups, then sets the flag. Callers poll is_open, is_close and is_play to sequence them, as
 * testCoroutine does with open, play, then close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestResult : MonoBehaviour
{
	// 変数宣言 ////////////////////////////////
	private bool						is_open_	= false;
	/// <summary>
	/// is_open_ and is_close_ are cleared when their coroutine starts and set only after both
	/// frame_anime_ and title_anime_ report isEnd.
	/// </summary>
	private bool						is_close_	= false;
	/// <summary>
	/// is_play_ turns true as soon as each assigned section has been told to play, not when their
	/// count-ups finish.
	/// </summary>
	private bool						is_play_	= false;
	[SerializeField]
	private GameObject					body_;
	[SerializeField]
	private UILabel						label_title_;
	[SerializeField]
    private UILabel                     label_mission_;
	[SerializeField]
	private QuestResultExp				result_exp_;
	[SerializeField]
	private QuestResultCoin				result_coin_;
	[SerializeField]
	private QuestResultBattle			result_battle_;
	[SerializeField]
	private QuestResultList				result_list_;
	[SerializeField]
	private ScaleAnimation				frame_anime_;
	[SerializeField]
	private TransAnimation				title_anime_;
	
	// オープンアニメーション
	public bool is_open{
		get{
			return is_open_;
		}
	}

	// クローズアニメーション
	public bool is_close{
		get{
			return is_close_;
		}
	}

	// 演出中
	public bool is_play{
		get{
			return is_play_;
		}
	}

    public UILabel label_mission
    {
        get { return label_mission_; }
    }

	void Start()
	{
		// 初期化
		Init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// ゲームシステム
		GameSystem gs = GameSystem.instance;

		// プールを作成
		gs.pool_system.CreateTag( "QuestResult" );

		// 文言設定
		label_title_.text = gs.text_manager.GetTextData( "result_title" ).text;

		/////////////////////

		// フレーム数を設定
		int frame = 30;

		// 戦闘の成績
		BattleDataSystem.BattleResult battle_result = gs.data_system.battle_data_system.battle_result;
		// Only these three battle totals come from live data; the EXP, coin and list values below
		// are fixed numbers.
		Debug.Log( "QuestResult " +
		           " damage: "  + battle_result.total_player_attack_damage +
		           " hit: "     + battle_result.total_player_attack_hit_count +
		           " damage: "  + battle_result.total_player_attack_overkill_damage );

		// パラメータを設定(EXP)
		QuestResultExp.Param result_exp_param = new QuestResultExp.Param(){
			now		= 0
           ,add		= 100000
           ,max		= 200000
		};

		// パラメータを設定(COIN)
		QuestResultCoin.Param result_coin_param = new QuestResultCoin.Param(){
			now		= 0
			,add	= 0
		};

		// パラメータを設定(BATTLE)
		QuestResultBattle.Param result_battle_param = new QuestResultBattle.Param(){
			damage				= 0
			,damage_add			= battle_result.total_player_attack_damage
			,hit				= 0
			,hit_add			= battle_result.total_player_attack_hit_count
			,over				= 0
			,over_add			= battle_result.total_player_attack_overkill_damage
		};
		
		// パラメータを設定(LIST)
		QuestResultList.Param result_list_param = new QuestResultList.Param(){
			list = new List<QuestResultPlate.Param>(){
				new QuestResultPlate.Param(){ type = 0, list = new List<QuestResultPlateItem.Param>(){
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 }
					}},
				new QuestResultPlate.Param(){ type = 1, list = new List<QuestResultPlateItem.Param>(){
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 }
				}},
				new QuestResultPlate.Param(){ type = 2, list = new List<QuestResultPlateItem.Param>(){
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 }
				}},
				new QuestResultPlate.Param(){ type = 3, list = new List<QuestResultPlateItem.Param>(){
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 }
				}},
				new QuestResultPlate.Param(){ type = 4, list = new List<QuestResultPlateItem.Param>(){
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 },
					new QuestResultPlateItem.Param(){ type = 0, now = 0, add = 100000 }
				}}
			}
		};

		/////////////////////

		// 初期化
		if( result_exp_ != null )
		{
			// Each section is optional: a null reference is skipped here and in playCoroutine. For
			// list items, the 30 frames given to Init are replaced by the 60 passed to play,
			// because item play rewrites the count frame.
			result_exp_.Init( result_exp_param, frame );
		}

		// 初期化
		if( result_coin_ != null )
		{
			result_coin_.Init( result_coin_param, frame );
		}

		// 初期化
		if( result_battle_ != null )
		{
			result_battle_.Init( result_battle_param, frame );
		}

		// 初期化
		if( result_list_ != null )
		{
			result_list_.Init( result_list_param, frame );
		}

		// リセット
		frame_anime_.reset();
		title_anime_.reset();
		// The panel starts hidden with its animations reset, and openCoroutine reactivates body_.
		// Init then starts testCoroutine, so every Init, including the one from Start, runs the
		// open-play-close sequence.
		body_.SetActive( false );
		
		// テスト呼び出し
		test();
	}
	
	#region 開閉用のコルーチン
	/// <summary>
	/// 開始
	/// </summary>
	private IEnumerator openCoroutine()
	{
		// 初期化
		is_open_ = false;
		
		// アクティブをONに
		body_.SetActive( true );
		
		// 各種アニメーションのリセット
		frame_anime_.reset();
		title_anime_.reset();

		// 各種開始
		frame_anime_.play();
		title_anime_.play();

		// アニメーション待ち
		while( true ){
			// Waits until both animations have ended; they run independently, so either may finish
			// first.
			if( frame_anime_.isEnd() == true &&
			    title_anime_.isEnd() == true ){
				break;
			}
			yield return null;
		}
		
		// 開始
		is_open_ = true;

		yield return null;
	}

	/// <summary>
	/// 終了
	/// </summary>
	private IEnumerator closeCoroutine()
	{
		// 初期化
		is_close_ = false;
		
		// アニメーションの終了を解除
		frame_anime_.resetEnd();
		// Clears the end state left by opening before reversing, so the isEnd loop below waits for
		// the reverse run.
		title_anime_.resetEnd();
		
		// 各種開始
		frame_anime_.reverse();
		title_anime_.reverse();
		
		// アニメーション終了まで待つ
		while( true ){
			if( frame_anime_.isEnd() == true &&
			    title_anime_.isEnd() == true ){
				break;
			}
			yield return null;
		}
		
		// アクティブをOFFに
		body_.SetActive( false );
		
		// 終了
		is_close_ = true;

		yield return null;
	}
	#endregion

	#region 演出用のコルーチン
	/// <summary>
	/// 演出の開始Call
	/// </summary>
	private IEnumerator playCoroutine()
	{
		// 初期化
		is_play_ = false;
		
		// フレーム数
		int frame = 60;
		
		// 初期化
		if( result_exp_ != null )
		{
			// Sections play over 60 frames, twice the 30 used at Init.
			result_exp_.play( frame );
		}
		
		// 初期化
		if( result_coin_ != null )
		{
			result_coin_.play( frame );
		}
		
		// 初期化
		if( result_battle_ != null )
		{
			result_battle_.play( frame );
		}
		
		// 初期化
		if( result_list_ != null )
		{
			result_list_.play( frame );
		}
		
		// 開始
		is_play_ = true;

		// フレーム待ち
		yield return null;
	}
	#endregion

	#region テスト用のコルーチン
	IEnumerator testCoroutine()
	{
		// Timeline: wait 1 s, open and wait for is_open, wait 1 s, play, wait 5 s, then close and
		// wait for is_close. The is_play loop passes at once, because StartCoroutine runs
		// playCoroutine up to its first yield and the flag is set before that.
		yield return new WaitForSeconds( 1f );

		////////////

		// 開始Call
		open();

		// 開始待ち
		while( true ){
			if( is_open == true ){ break; }
			yield return null;
		}

		yield return new WaitForSeconds( 1f );

		////////////

		// 開始Call
		play();

		// 終了待ち
		yield return new WaitForSeconds( 5f );
		while( true ){
			if( is_play == true ){ break; }
			yield return null;
		}

		////////////

		// 終了Call
		close();

		// 終了待ち
		while( true ){
			if( is_close == true ){ break; }
			yield return null;
		}

		yield return null;
	}
	#endregion

	// 開始
	public void open()
	{
		// コルーチンを開始
		StartCoroutine( openCoroutine() );
	}

	// 終了
	public void close()
	{
		// コルーチンを開始
		StartCoroutine( closeCoroutine() );
	}

	// 演出
	public void play()
	{
		// コルーチンを開始
		StartCoroutine( playCoroutine() );
	}

	// テスト
	public void test()
	{
		// コルーチンを開始
		StartCoroutine( testCoroutine() );
	}
}
