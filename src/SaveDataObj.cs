/*
 * Holds the player's locally saved state: identifiers, version and policy flags, sound and display
 * settings, player stats and currencies, capacity limits, tutorial and content progress, and lists
 * of avatars, parties, view-mode settings, characters and guidance data. SaveDataObj wraps one
 * SaveData as a Unity ScriptableObject. Clone returns a separate SaveData whose scalar fields are
 * copied and whose lists are new List instances filled from the originals.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[System.Serializable]
public class SaveData {
	public	string			uuid				= string.Empty;			//!< ゲーム側からもらったid
	public	string			auth_id				= string.Empty;			//!< ウェブ通信で使うユーザーのID
	public	string			friend_id			= string.Empty;			//!< フレンドID
	
	public	string			game_version		= string.Empty;			//!< ゲームのバージョン
	/// <summary>
	/// A new save starts with this flag and is_last_policy both set to true.
	/// </summary>
	public bool				is_game_version		= true;					//!< ゲームバージョンのポップアップ切り替えするかどうか
	/// <summary>
	/// Stored as an int, so any comparison against it is a numeric one.
	/// </summary>
	public int				last_policy_time	= 0;					//!< 最後にポリシーを読み込んだ日付
	public bool				is_last_policy	    = true;				    //!< ポリシー情報表示フラグ

	public bool 			google_play			= true;					//!< プラットフォーム
	public bool				push_info_request	= true;
	
	/// <summary>
	/// Defaults for a new save: first move and avatar flags off, auto play off, play_time 1, all
	/// three volumes at 50, wait time and talk shown, and battle motion not skipped.
	/// </summary>
	public	bool			first_move	    	= false;				//!< ゲーム起動後、最初の移動
	
	public	bool			avatar_enable		= false;				//!< アバター情報が一度でも保存されているかどうか
	
	public bool				play_auto			= false;					//!< オート再生のon off
	public	int				play_time			= 1;
	
	public int				bgm_volume			= 50;	//!< bgmのボリューム
	public int				se_volume			= 50;	//!< seのボリューム
	public int				voice_volume		= 50;	//!< voiceのボリューム
	public	bool			show_battle_wait_time		= true;		// バトル中に待機時間を表示するかどうか
	public	bool			show_battle_talk		= true;		// バトル中に待機キャラクターの会話を表示するかどうか
	public	bool			skip_battle_motion	= false;		// バトル中にスキップするか(戦闘演出です)
	
	public ImageQuality		image_quality;//!< 画質設定
	
	public	string			user_name			= string.Empty;			//!< ユーザーの名前
	
	/// <summary>
	/// Level, experience, both gem balances and the three capacity limits all start at 0 in a new
	/// save.
	/// </summary>
	public	int				level				= 0;						//!< プレイヤーのレベル
	public	int				exp					= 0;						//!< プレイヤーの経験値
	
	public	int				free_gem			= 0;						//!< フリージェム
	public	int				pay_gem				= 0;						//!< 課金ジェム
	
	public	int				max_costume			= 0;						//!< コスチュームを持てる最大数
	public	int				max_weapon			= 0;						//!< 劔を持てる最大数
	public	int				max_symbol			= 0;						//!< シンボルを持てる最大数
	
	public int				total_run_point		=	0;						//!< 合計ポイント

	public int				run_point			=	0;						//!< ポイント
	
	public int				select_party_id	= 0;						//!< アリーナで選択しているパーティー
	
	// チュートリアル進行状況
	public int				end_review				= 0;					//!< クエストが終わったら
	public	int				clear_story				= 0;					//!< ストーリーのシナリオをクリアした話数
	
	public int				last_dungeon_id    = 0;                    //!< 最後に挑戦したダンジョン
	
	public	int				new_dungeon_adv_flg = 0;					//!< 新しいダンジョン追加演出フラグ
	public	bool			notice_view_flg		= false;					//!< お知らせ表示フラグ
	public	int				info_update_time	= 0;					//!< KPI情報更新時間
	
	
	// 利用権限シリーズ
	public List<AvatarParam>				avatar_data_list				= new List<AvatarParam>();			//!< アバター一覧
	/// <summary>
	/// This list holds AvatarParam entries, while the next one holds AvatarSaveList entries,
	/// despite the shared description.
	/// </summary>
	public List<AvatarParam>				view_mode_avatar_data_list		= new List<AvatarParam>();			//!< 鑑賞モードで設定しているキャラクター一覧
	public List<AvatarSaveList>				view_mode_avatar_save_data		= new List<AvatarSaveList>();			//!< 鑑賞モードで設定しているキャラクター一覧
	public List<PartyParam>					party_data						= new List<PartyParam>();			//!< パーティー一覧
	public List<PartyParam>					party_speed_run						= new List<PartyParam>();			//!< スピードラン--非公開
	public List<UserDefenseParty>			arena_defense_party				= new List<UserDefenseParty>();		//!< [Server]ディフェンスパーティ
	public List<int>						emotion_list					= new List<int>();					//!< 表情一覧
	public List<int>						pose_list						= new List<int>();					//!< ポーズ一覧
	
	public List<ViewCostumeParam>			view_accessorie_list			= new List<ViewCostumeParam>();		//!< 鑑賞モードで設定しているアクセサリ一覧
	public List<ViewCostumeParam>			view_costume_list				= new List<ViewCostumeParam>();		//!< 鑑賞モードで設定しているコスチューム一覧
	
	
	public InheritParam						inherit_data					= new InheritParam();				//!< [Server]継承引き継ぎ
	public List<UserCharacterParam>			character_param					= new List<UserCharacterParam>();	//!< ユーザーのキャラクターパラメータ
	
	public List<Tutorial.GuidanceData>		guidance_data_list				= new List<Tutorial.GuidanceData>();//!< 配置会話データ一覧
	public FriendData						friend_data						= new FriendData();					//!< フレンドデータ
	
	public List<int>						content_open_status				= new List<int>();					//!< クエスト開放ステータス
	public List<bool>						content_end_popup_flag			= new List<bool>();					//!< クエスト終了ポップアップが表示されたことがあるかどうか true=初回表示
	
	/// <summary>
	/// Strings are assigned directly. That is enough to keep them separate, because .NET strings
	/// are immutable and cannot be changed through either object.
	/// </summary>
	public	SaveData	Clone() {
		var new_param = new SaveData();
		
		new_param.uuid = uuid;
		new_param.auth_id = auth_id;
		new_param.friend_id = friend_id;
		
		new_param.game_version = game_version;
		new_param.is_game_version = is_game_version;
		new_param.last_policy_time = last_policy_time;
		new_param.is_last_policy = is_last_policy;

		new_param.google_play = google_play;
		new_param.push_info_request = push_info_request;
		
		new_param.first_move = first_move;
		new_param.avatar_enable = avatar_enable;
		new_param.play_auto = play_auto;
		new_param.play_time = play_time;

		new_param.bgm_volume = bgm_volume;
		new_param.se_volume = se_volume;
		new_param.voice_volume = voice_volume;
		new_param.show_battle_wait_time = show_battle_wait_time;
		new_param.show_battle_talk = show_battle_talk;
		new_param.skip_battle_motion = skip_battle_motion;
		
		new_param.image_quality = image_quality;

		new_param.user_name	= user_name;
		new_param.level	= level;
		new_param.exp = exp;
		new_param.free_gem = free_gem;
		new_param.pay_gem = pay_gem;

		new_param.max_costume = max_costume;
		new_param.max_weapon = max_weapon;
		new_param.max_symbol = max_symbol;
		
		new_param.total_run_point = total_run_point;
		new_param.run_point = run_point;
		
		new_param.select_party_id = select_party_id;
		
		new_param.end_review	= end_review;
		new_param.last_dungeon_id	= last_dungeon_id;
		new_param.clear_story	= clear_story;
		
		new_param.new_dungeon_adv_flg	= new_dungeon_adv_flg;
		new_param.notice_view_flg	= notice_view_flg;
		new_param.info_update_time	= info_update_time;
		
		// Each list is rebuilt with the List copy constructor. Adding, removing or reordering
		// entries in the clone leaves the source list untouched. The entries themselves are copied
		// as they are, so entries of a class type are still the same objects in both.
		new_param.avatar_data_list	= new List<AvatarParam>( avatar_data_list );
		new_param.view_mode_avatar_data_list	= new List<AvatarParam>( view_mode_avatar_data_list );
		new_param.view_mode_avatar_save_data	= new List<AvatarSaveList>( view_mode_avatar_save_data );
		new_param.party_data	= new List<PartyParam>( party_data );
		new_param.party_speed_run	= new List<PartyParam>( party_speed_run );
		new_param.arena_defense_party	= new List<UserDefenseParty>( arena_defense_party );
		// For the int and bool lists, that shallow copy is a full copy, since their entries are
		// values.
		new_param.emotion_list	= new List<int>( emotion_list );
		new_param.pose_list	= new List<int>( pose_list );

		new_param.view_accessorie_list	= new List<ViewCostumeParam>( view_accessorie_list );
		new_param.view_costume_list	= new List<ViewCostumeParam>( view_costume_list );

		// The character, guidance and content lists are rebuilt the same way, one new list each.
		new_param.character_param	= new List<UserCharacterParam>( character_param );
		new_param.guidance_data_list	= new List<Tutorial.GuidanceData>( guidance_data_list );
		new_param.content_open_status	= new List<int>( content_open_status );
		new_param.content_end_popup_flag	= new List<bool>( content_end_popup_flag );

		return new_param;
	}
}

// スクリプタブルオブジェクトクラス実装

public class SaveDataObj : ScriptableObject {
	
	//変数定義
	public SaveData param = new SaveData();
}
