using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChallengeAPI;

/// <summary>
/// ChallengeDisplayData
/// データの部醍醐味ってここだけの表示用データ
/// </summary>
public class ChallengeDisplayData
{
	public int id_;
	public int category_type_;
	public int status_;
	public int item_id_;
	public int item_count_;
	public int remain_time_;
	public int is_new_;
	public int sort_type_;
	public int current_point_;
	public int need_point_;

	public string title_ = string.Empty;
}

/// <summary>
/// ChallengeDetailData
/// データの部醍醐味ってここだけの詳細表示用データ
/// </summary>
public class ChallengeDetailData
{
	public int 	id_;
	public int 	need_point_;
	public int current_point_;
	public int 	detail_status_;
	public int 	reward_id_;
	public int 	reward_cnt_;
	public string 	text_   = string.Empty;
	public string 	title_  = string.Empty;
}



public class ChallengeMain : MenuMainBase
{
	public const string spawn_tag = "Menu";
	/// <summary>
	/// レスポンス受信時刻
	/// </summary>
	public float response_recieved_time_
	{
		get;
		set;
	}
	
	/// <summary>
	/// カテゴリタイプ
	/// </summary>
	public int category_type_;

	public int achievement_id_;

	public bool push_tab_flag_ = false;

	public List<ChallengeDisplayData> display_data_ = new List<ChallengeDisplayData>();

	public ChallengeDetailData detail_data_ = new ChallengeDetailData();

	public bool is_new_ = false;

	ChallengeResetNewFlagAPI api_ = new ChallengeResetNewFlagAPI();

    // ==============================
    // 宣言閉じ
#if true
	///////////////////////////////////////////////////////////////////////////
	// 起動時初期化
	protected override void Awake ()
	{
		base.Awake();
	}
	
	///////////////////////////////////////////////////////////////////////////
	// 開始時初期化
	protected override void Start ()
	{
		// Note : basのスタート
		base.Start();

		// 終了シーンコルー面宣言
		state_manager_.SetEndSceneCoroutine( EndSceneCoroutine );

		GameSystem.instance.sound_ctrl.FadeBGMIn( "bgm", "bgm/", "bgm_menu_0001" );

		if(GameSystem.instance.data_system.speedrun_system.is_speedrun)
		{
			category_type_ = 2;
		}
		else
		{
			category_type_ = 1;
		}
		
		// キャラクタデータのリストを持ってくる
		
		// プラスのアイコンのための空IDリスト
		List<int> id_list = new List<int>();
		
		foreach(var param in GameSystem.instance.data_system.user_param.avatar_data_list)
		{
			id_list.Add( param.character_id );
		}
	}
#endif

	IEnumerator EndSceneCoroutine()
	{
		if(is_new_)
		{
			api_.Request( category_type_ );
			is_new_ = false;
			while(true)
			{
				if(api_.is_end)break;

				yield return null;
			}
		}
	}

	protected override void EndCallBack()
	{
		base.EndCallBack();

		is_new_ = false;
		GameSystem.instance.pool_system.DespawnAll( spawn_tag );
	}
}
