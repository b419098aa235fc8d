/*
 * Holds the client-side state of the arena mode in one MonoBehaviour: the player's own standing,
 * the opponent, boss, ranking, reward-tier and defense-record lists, and the choices screens make
 * between requests. The Conv methods take web API response objects and either rebuild the matching
 * list or update self_data_ in place, so screens read the converted data through the properties
 * rather than the raw responses. ConvGetTopInfoData also sets the ranking search start whenever
 * select_search_rank_ is still 0, and copies it into the before_ fields. Medal and gem counts are
 * not stored here; they are read and written through the shared user item data in GameSystem. The
 * Dummy methods fill the same lists with generated sample rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WebClient;
using WebClient.API;
using WebClient.API.arena;
using static TextManager;
using WebClient.Struct;

public class ArenaSystem : MonoBehaviour
{
	/// <summary>
	/// Chooses whether the battle being set up is against another player or a boss; held in
	/// enemy_type_ and exposed through Enemy_Type.
	/// </summary>
	public enum ENEMY_TYPE
	{
		kPVP,
		kBOSS
	}

	// 仕様書に指定されている
	public const int ITEM_ID_MEDAL = 70800001;
	/// <summary>
	/// Public constant; this class itself never reads it.
	/// </summary>
	public const int GEM_COST = 10;
	/// <summary>
	/// Matches the highest type that GetDecorationName maps to a name of its own; types above it
	/// fall back to the type-1 name.
	/// </summary>
	public const int TITLE_MAX = 14;
	/// <summary>
	/// Sample ids that only the Dummy methods below use to fill generated rows.
	/// </summary>
	const int SAMPLE_ITEM_ID = 71100001;
	const int SAMPLE_COSTUME_ID = 21001020;
	const int SAMPLE_WEAPON_ID = 31010701;
	
	/// <summary>
	/// Only stored and exposed here; nothing in this class reads it.
	/// </summary>
	private bool reload_status_;				// データ更新判定（true=要更新）
	[SerializeField] private ENEMY_TYPE enemy_type_;					// PVP、BOSS切り替え
	[SerializeField] private int battle_player_id_;						// バトルのプレイヤーID
	[SerializeField] private int boss_battle_id_;							// ボスの場合のバトルID
	[SerializeField] private long defense_record_id_;						// 防衛記録ID
	[SerializeField] private List<BattlePvPEnemyData> battle_pvpenemy_equip_data_ = new List<BattlePvPEnemyData>();	// 自分のパーティ
	[SerializeField] private bool bonus_add_parameter_ = false;	// PVP時の能力ボーナス反映
	[SerializeField] private int succession_win_count_ = 0;		// 現在のPVP連勝数
	[SerializeField] private bool is_defense_team_;						// 防衛側判定
	[SerializeField] private bool revenge_;								// 敗者復活戦判定
	[SerializeField] private int boss_id_ = 0;								// ボスの場合のボスID
	[SerializeField] private int ranking_;									// 所属ランキング
	[SerializeField] private int select_enemy_;							// 乱数versionで何番目の相手か
	[SerializeField] private int select_enemy_id_;						// ページない乱数の場合の、相手のID
	/// <summary>
	/// Unlike the fields around it, this one has no SerializeField attribute, so Unity does not
	/// serialize it or show it in the inspector.
	/// </summary>
	ArenaEnemyBaseData select_enemy_base_data_ = null;						// 相手の基本情報（ページがまたがる場合でも保存しておく）
	[SerializeField] private string select_enemy_friend_code_ = string.Empty;		// 相手のフレンドコード
	[SerializeField] private List<ArenaEnemySoloData> select_enemy_party_ = new List<ArenaEnemySoloData>();	// 操作する対戦相手

	[SerializeField] private bool before_ranking_search_mode_offset_;		// 一つ前の検索方法（offset指定か順位指定か）
	[SerializeField] private bool ranking_search_mode_offset_;				// 検索方法（offset指定か順位指定か）
	/// <summary>
	/// Neither look field is serialized. ConvGetTopInfoData sets the current one to the player's
	/// own rank, or to 1 when unranked, while select_search_rank_ holds the first rank of the list.
	/// </summary>
	int before_select_search_look_;
	int select_search_look_;
	[SerializeField] private int select_search_rank_;					// リスト先頭の順位指定（何位から何位の指定開始位置)
	[SerializeField] private String select_search_rank_button_ = string.Empty;		// 順位検索（4行になっているボタンの表示名)
	[SerializeField] private int before_select_search_rank_;					// 一つ前の順位指定（何位から何位の指定開始位置)
	String before_select_search_rank_button_ = string.Empty;		// 一つ前の順位検索（4行になっているボタンの表示名)
	[SerializeField] private int select_search_offset_;					// リスト先頭のオフセット位置
	[SerializeField] private int before_select_search_offset_;					// 一つ前のオフセット位置
	[SerializeField] private float before_rank_scroll_bar_;				// ランキング位置のスクロールバーの一つ前の位置

	/// <summary>
	/// The add_ reward fields, connect_number_ and reward_prize_list_ are only stored and exposed
	/// here; this class never fills them.
	/// </summary>
	private int add_score_ = 0;							// 戦闘報酬、取得スコアの項目
	private int add_medal_ = 0;							// 戦闘報酬、取得上級しょうかんの項目
	private int add_stone_ = 0;							// 戦闘報酬、取得獣神石の項目
	private int add_gem_ = 0;							// 戦闘報酬、取得ジュエルの項目
	private int add_exp_ = 0;							// 戦闘報酬、取得経験値の項目
	private int connect_number_ = 0;						// 戦闘報酬、連番数
	private List<WebClient.Struct.ArenaReward> reward_prize_list_ = new List<WebClient.Struct.ArenaReward>();						// 戦闘報酬のプレンゼントリスト
	private bool flg_paid_update_ = false;				// 支払いがあり、アプリ側で手持ち表示値が変わったか
	private bool flg_allwin_update_ = false;			// 全勝報酬を受け取れるか
	/// <summary>
	/// ConvGetTopInfoData fills it from the response's update_remaining_time.
	/// </summary>
	private long last_reload_time_ = 0;					// 次に更新が起こるクールタイム

	/// <summary>
	/// Never replaced after construction; ConvGetTopInfoData and ClearCombo change its fields in
	/// place, so references taken through self_data stay current.
	/// </summary>
	ArenaSelfData self_data_ = new ArenaSelfData();					// プレイヤー自身の情報
	long ranking_update_time_ = 0;							// ランキング情報の更新時刻
	private UserCharacterParam player_data_;			// 自分のデータ
	List<ArenaEnemyData> enemy_list_ = new List<ArenaEnemyData>();						// 対戦相手のリスト
	List<ArenaBossData> boss_list_ = new List<ArenaBossData>();						// ボスのリスト
	List<ArenaRankingData> ranking_list_ = new List<ArenaRankingData>();						// 振り返りリスト
	/// <summary>
	/// ConvGetRankingRecordData replaces this object with a new one, so a reference taken earlier
	/// keeps the old values.
	/// </summary>
	ArenaResultData result_data_ = new ArenaResultData();				// 戦果
	List<ArenaRewardData> reward_list_ = new List<ArenaRewardData>();					// 表彰ラインのリスト
	List<ArenaRecordData> record_list_ = new List<ArenaRecordData>();					// 防衛記録リスト

	private ArenaSoundManager arena_sound_manager_ = new ArenaSoundManager();	// アリーナ用Sound
	
	/// <summary>
	/// Page size of the ranking list. ConvGetRankingListData stops after this many rows, and
	/// ConvGetTopInfoData uses half of it to centre the first page on the player.
	/// </summary>
	public int RANKING_VIEW_WIDTH { get { return 50; } }

	/*** とりあえずパブリックパブリックでゲッタ、セッタを乱立 ***/
	public UserCharacterParam player_data
	{
		get
		{
			return player_data_;
		}
		set
		{
			player_data_ = value;
		}
	}

	public int battle_Player_id
	{
		get
		{
			return battle_player_id_;
		}
		set
		{
			battle_player_id_ = value;
		}
	}

	public int boss_battle_id
	{
		get
		{
			return boss_battle_id_;
		}
		set
		{
			boss_battle_id_ = value;
		}
	}

	public long defense_record_id
	{
		get
		{
			return defense_record_id_;
		}
		set
		{
			defense_record_id_ = value;
		}
	}

	public int succession_win_count
	{
		get
		{
			return succession_win_count_;
		}
		set
		{
			succession_win_count_ = value;
		}
	}

	public bool defense_team
	{
		get
		{
			return is_defense_team_;
		}
		set
		{
			is_defense_team_ = value;
		}
	}
	
	public bool bonus_add_parameter
	{
		get
		{
			return bonus_add_parameter_;
		}
		set
		{
			bonus_add_parameter_ = value;
		}
	}
	
	public bool revenge
	{
		get
		{
			return revenge_;
		}
		set
		{
			revenge_ = value;
		}
	}

	public ENEMY_TYPE Enemy_Type
	{
		get
		{
			return enemy_type_;
		}
		set
		{
			enemy_type_ = value;
		}
	}

	public int boss_id
	{
		get
		{
			return boss_id_;
		}
		set
		{
			boss_id_ = value;
		}
	}

	public List<BattlePvPEnemyData> battle_pvpenemy_equip_data
	{
		get
		{
			return battle_pvpenemy_equip_data_;
		}
		set
		{
			battle_pvpenemy_equip_data_ = value;
		}
	}

	// リロード情報
	public bool reload_status {
		get {
			return reload_status_;
		}
		set {
			reload_status_ = value;
		}
	}
	/// <summary>
	/// Not backed by a field: the getter and setter go straight to the item entry for ITEM_ID_MEDAL
	/// in the shared user data, so setting it changes the count every other screen sees.
	/// </summary>
	public int medal
	{
		get
		{
			return GameSystem.instance.data_system.user_param.get_item_data(ITEM_ID_MEDAL).item_count;
		}
		set
		{
			GameSystem.instance.data_system.user_param.get_item_data(ITEM_ID_MEDAL).item_count = value;
		}
	}
	/// <summary>
	/// Reads the count of a fixed item id from the shared user data; the setter writes back into
	/// that same shared entry, as medal does.
	/// </summary>
	public int gem
	{
		get
		{
			return GameSystem.instance.data_system.user_param.get_item_data(70100003).item_count;
		}
		set
		{
			GameSystem.instance.data_system.user_param.get_item_data(70100003).item_count = value;
		}
	}
	public int ranking {
		get {
			return ranking_;
		}
		set {
			ranking_ = value;
		}
	}
	public int select_enemy {
		get {
			return select_enemy_;
		}
		set {
			select_enemy_ = value;
		}
	}
	public int select_enemy_id {
		get {
			return select_enemy_id_;
		}
		set {
			select_enemy_id_ = value;
		}
	}
	public string select_enemy_friend_code
	{
		get {
			return select_enemy_friend_code_;
		}
		set {
			select_enemy_friend_code_ = value;
		}
	}
	public ArenaEnemyBaseData select_enemy_base_data
	{
		get {
			return select_enemy_base_data_;
		}
		set {
			select_enemy_base_data_ = value;
		}
	}
	/// <summary>
	/// The setter accepts null; ConvGetRivalInfoData creates a new list in that case.
	/// </summary>
	public List<ArenaEnemySoloData> select_enemy_party {
		get {
			return select_enemy_party_;
		}
		set {
			select_enemy_party_ = value;
		}
	}
	
	public bool ranking_search_mode_offset
	{
		get {
			return ranking_search_mode_offset_;
		}
		set {
			ranking_search_mode_offset_ = value;
		}
	}
	
	public int select_search_look
	{
		get {
			return select_search_look_;
		}
		set {
			select_search_look_ = value;
		}
	}
	public int select_search_rank {
		get {
			return select_search_rank_;
		}
		set {
			select_search_rank_ = value;
		}
	}
	public int select_search_offset {
		get {
			return select_search_offset_;
		}
		set {
			select_search_offset_ = value;
		}
	}
	
	public bool before_ranking_search_mode_offset
	{
		get {
			return before_ranking_search_mode_offset_;
		}
		set {
			before_ranking_search_mode_offset_ = value;
		}
	}
	
	public int before_select_search_look
	{
		get {
			return before_select_search_look_;
		}
		set {
			before_select_search_look_ = value;
		}
	}
	public int before_select_search_rank {
		get {
			return before_select_search_rank_;
		}
		set {
			before_select_search_rank_ = value;
		}
	}
	public int before_select_search_offset {
		get {
			return before_select_search_offset_;
		}
		set {
			before_select_search_offset_ = value;
		}
	}
	public float before_rank_scroll_bar {
		get {
			return before_rank_scroll_bar_;
		}
		set {
			before_rank_scroll_bar_ = value;
		}
	}
	public String select_search_rank_button
	{
		get {
			return select_search_rank_button_;
		}
		set {
			select_search_rank_button_ = value;
		}
	}
	public String before_select_search_rank_button {
		get {
			return before_select_search_rank_button_;
		}
		set {
			before_select_search_rank_button_ = value;
		}
	}
	public int add_score {
		get {
			return add_score_;
		}
		set {
			add_score_ = value;
		}
	}
	public int add_medal {
		get {
			return add_medal_;
		}
		set {
			add_medal_ = value;
		}
	}
	public int add_stone {
		get {
			return add_stone_;
		}
		set {
			add_stone_ = value;
		}
	}
	public int add_gem {
		get {
			return add_gem_;
		}
		set {
			add_gem_ = value;
		}
	}
	public int add_exp {
		get {
			return add_exp_;
		}
		set {
			add_exp_ = value;
		}
	}
	public int connect_number {
		get {
			return connect_number_;
		}
		set {
			connect_number_ = value;
		}
	}
	public List<WebClient.Struct.ArenaReward> reward_prize_list {
		get {
			return reward_prize_list_;
		}
		set {
			reward_prize_list_ = value;
		}
	}
	public bool flg_paid_update {
		get {
			return flg_paid_update_;
		}
		set {
			flg_paid_update_ = value;
		}
	}
	public bool flg_allwin_update {
		get {
			return flg_allwin_update_;
		}
		set {
			flg_allwin_update_ = value;
		}
	}
	public long last_reload_time
	{
		get
		{
			return last_reload_time_;
		}
		set
		{
			last_reload_time_ = value;
		}
	}

	/// <summary>
	/// Read-only: callers can change the fields of the returned object but cannot swap the object.
	/// </summary>
	public ArenaSelfData self_data
	{
		get
		{
			return self_data_;
		}
	}

	public List<ArenaEnemyData> enemy_list
	{
		get
		{
			return enemy_list_;
		}
		set
		{
			enemy_list_ = value;
		}
	}

	public List<ArenaBossData> boss_list
	{
		get
		{
			return boss_list_;
		}
		set
		{
			boss_list_ = value;
		}
	}

	public List<ArenaRankingData> ranking_list
	{
		get
		{
			return ranking_list_;
		}
		set
		{
			ranking_list_ = value;
		}
	}

	public long ranking_update_time {
		get {
			return ranking_update_time_;
		}
		set {
			ranking_update_time_ = value;
		}
	}

	public ArenaResultData result_data {
		get {
			return result_data_;
		}
		set {
			result_data_ = value;
		}
	}
	
	public List<ArenaRewardData> reward_list
	{
		get
		{
			return reward_list_;
		}
		set
		{
			reward_list_ = value;
		}
	}

	public List<ArenaRecordData> record_list
	{
		get
		{
			return record_list_;
		}
		set
		{
			record_list_ = value;
		}
	}

	// アリーナ Sound Manger
	public ArenaSoundManager arena_sound_manager
	{
		get
		{
			return arena_sound_manager_;
		}
		set
		{
			arena_sound_manager_ = value;
		}
	}
	
	/// <summary>
	/// Auto-property with no backing field of its own; this class only stores it.
	/// </summary>
	public arenaResultResponse arena_pvp_response {
		get ;
		set ;
	}

	/*** とりあえずここでメソッド張り、Getterパブリック連発しないように動いていく ***/

	// 連勝を切らす
	public void ClearCombo()
	{
		// Both values are reset together. ConvGetTopInfoData only writes combo_time when combo is
		// above 0, so a zero combo keeps whatever time was set last.
		self_data_.combo = 0;
		self_data_.combo_time = 0;
	}

	// ここから戦果報告
	// スコアから勲章の名称を取得
	public string GetDecorationNameFromScore(int in_score)
	{
		// Looks up the rank entry for the score in the arena rank dictionary and turns its rank
		// into a symbol name; the dictionary lookup decides which score band maps to which rank.
		DictionaryArenaRank param = GameSystem.instance.data_system.dictionary_data_system.GetArenaRankDictionary(in_score);
		return GetDecorationName(param.rank);
	}

	// 威厳章種別から、勲章の名称を作成
	public string GetDecorationName(int in_type)
	{
		int type = in_type;
		string path = string.Empty;

		// Types 1 and 14 have single names, and 2–13 come in groups of three (a, b, c) for symbols
		// 02 to 05. For example, type 6 gives "arena_rank_symbol_03_b".
		switch (type)
		{
		case 1:
			path = "arena_rank_symbol_01";
			break;

		case 2:
			path = "arena_rank_symbol_02_a";
			break;
		case 3:
			path = "arena_rank_symbol_02_b";
			break;
		case 4:
			path = "arena_rank_symbol_02_c";
			break;

		case 5:
			path = "arena_rank_symbol_03_a";
			break;
		case 6:
			path = "arena_rank_symbol_03_b";
			break;
		case 7:
			path = "arena_rank_symbol_03_c";
			break;

		case 8:
			path = "arena_rank_symbol_04_a";
			break;
		case 9:
			path = "arena_rank_symbol_04_b";
			break;
		case 10:
			path = "arena_rank_symbol_04_c";
			break;

		case 11:
			path = "arena_rank_symbol_05_a";
			break;
		case 12:
			path = "arena_rank_symbol_05_b";
			break;
		case 13:
			path = "arena_rank_symbol_05_c";
			break;

		case 14:
			path = "arena_rank_symbol_06";
			break;


		// Any value outside 1–14, including 0 or a negative, gets the type-1 name, so callers
		// always get a non-empty name.
		default:
			path = "arena_rank_symbol_01";
			break;

		}

		return path;
	}

	// コンバート（トップ輝き輝き）情報
	public bool ConvGetTopInfoData(getTopInfoResponse res)
	{
		// Copies score, rank and medal count from the response into self_data_ in place; the other
		// fields of self_data_ are kept.
		self_data_.score = res.arena_info.battle_score;
		self_data_.rank = res.arena_info.battle_ranking;
		self_data_.medal = res.arena_info.battle_medal;

		self_data_.boss_number = res.arena_info.boss_number;
		// The server sends defense_flag as an integer; 0 means false and any other value means
		// true.
		if (res.arena_info.defense_flag == 0)
		{
			self_data_.defense_flag = false;
		}
		else
		{
			self_data_.defense_flag = true;
		}

		self_data_.reward_result_code = res.arena_info.reward_result_code;
		self_data_.reward_result_message = res.arena_info.reward_result_message;

		self_data_.combo = res.arena_info.succession_victory;
		// combo_time is only refreshed while a streak is running; with combo 0 it keeps its
		// earlier value.
		if (self_data_.combo > 0)
		{
			self_data_.combo_time = res.arena_info.succession_victory_time;
		}

		// Goes through the public property, which writes last_reload_time_.
		this.last_reload_time = res.arena_info.update_remaining_time;

		// 閾値から上級章の数を算出
		DictionaryArenaRank param = GameSystem.instance.data_system.dictionary_data_system.GetArenaRankDictionary(self_data.score);
		self_data_.title_type = param.rank;
		self_data_.reward_medal = param.medal;

		self_data_.title_name = res.arena_info.battle_title_name;
		
		// ランキング検索初期化
		if ((0) == this.select_search_rank_)
		{
			// Runs only while select_search_rank_ is 0, so a search position already chosen on the
			// ranking screen is not overwritten by later top-info refreshes.
			string strRank = string.Empty;
			TextData textData = null;
			// Rank 0 means the player has no ranking yet, so the list starts at rank 1 and the
			// button text is "arena_rank" formatted with that start.
			if (0 == self_data_.rank)
			{
				ranking_search_mode_offset_ = false;
				this.select_search_look_ = 1;
				this.select_search_rank_ = 1;
				this.select_search_offset_ = 1;
				
				textData = GameSystem.instance.text_manager.GetTextData("arena_rank");
				strRank = string.Format(textData.text, this.select_search_rank_);
			}
			else
			{
				// Centres the page on the player. With width 50 and rank 30, the start is 30 - 25
				// = 5; with rank 20, which is at most 25, the start is clamped to 1 so it never
				// goes below the first rank.
				var rank = self_data_.rank;
				var viewWidth = this.RANKING_VIEW_WIDTH;
				if (rank <= viewWidth / 2) {
					rank = 1;
				} else {
					rank -= viewWidth / 2;
				}
				
				ranking_search_mode_offset_ = false;
				this.select_search_look_ = self_data_.rank;
				this.select_search_rank_ = rank;
				// Offset and rank start at the same value here, and the search mode is set to
				// rank-based rather than offset-based.
				this.select_search_offset_ = this.select_search_rank_;
				textData = GameSystem.instance.text_manager.GetTextData("arena_ranking_self");
				strRank = textData.text;
			}
			this.select_search_rank_button_ = strRank;
			
			// The before_ copies hold the same values as the current search fields, so the
			// screen's previous state matches its initial state.
			this.before_ranking_search_mode_offset_ = ranking_search_mode_offset_;
			this.before_select_search_look_ = select_search_look_;
			this.before_select_search_offset_ = this.select_search_offset_;
			this.before_select_search_rank_ = this.select_search_rank_;
			this.before_select_search_rank_button_ = this.select_search_rank_button_;
		}

		// arena_end_time is saved as ranking_time whether or not the search block ran.
		self_data_.ranking_time = res.arena_info.arena_end_time;

		return true;
	}

	// コンバート（対戦相手情報）
	public bool ConvGetRivalInfoData(getRivalInfoResponse res)
	{
		int index = 0;

		// Reuses the existing list when there is one, so callers holding a reference to it see the
		// new party.
		if (select_enemy_party != null)
		{
			select_enemy_party.Clear ();
		}
		else
		{
			select_enemy_party = new List<ArenaEnemySoloData>();
		}

        // Each entry gets a sequential index_ from 0 in response order, with new UserEquipParam
        // objects built from the opponent's costume and weapon data.
        foreach (OpponentMemoria param in res.arena_rival_info.equip_set_data)
			{
				ArenaEnemySoloData sender = new ArenaEnemySoloData ();
				sender.index_ = index;
				
				sender.costume_ = new UserEquipParam (param.costume_equip_data);
				sender.weapon_ = new UserEquipParam (param.weapon_equip_data);
				this.select_enemy_party.Add (sender);
				
				index++;
			}
		return true;
	}

	// スコア帯対戦検索結果
	public void ConvMatchingListData(List<ArenaMatchUser> match_user_list)
	{
		// Assigns a new list rather than clearing the old one, so references to the previous
		// enemy_list stay unchanged.
		enemy_list_ = new List<ArenaEnemyData>();

        foreach (ArenaMatchUser cam in match_user_list)
		{
			ArenaEnemyData sender = new ArenaEnemyData();

			sender.id_ = cam.user_id;
			sender.name_ = cam.user_name;
			sender.score_ = cam.battle_score;
			sender.rank_ = cam.battle_ranking;
			sender.armor_id_ = cam.costume_id;
			sender.weapon_id_ = cam.equipment_id;
			// win_flag 1 marks a win and 2 a loss; any other value leaves both false.
			sender.win_ = cam.win_flag == 1; // 対戦勝利したか否か
			sender.lose_ = cam.win_flag == 2;
			// load_end starts false for every row.
			sender.load_end = false;

			enemy_list_.Add(sender);
		}

		//並び替え
		enemy_list_.Sort(delegate(ArenaEnemyData a, ArenaEnemyData b)
		{
			// Sorts in ascending score order: for scores 900 and 1000 the comparer returns -100,
			// so the 900 entry comes first.
			return a.score_ - b.score_;
		});
	}

	// コンバート（ボス一覧）
	public bool ConvGetBossListData(getBossListResponse res)
	{
		// Rebuilds the boss list from the response, in response order.
		boss_list_ = new List<ArenaBossData>();

        foreach (ArenaBossBattle arenaBossBattle in res.boss_battle_list)
		{
			ArenaBossData arenaBossData = new ArenaBossData();
			arenaBossData.mission_id_ = arenaBossBattle.boss_mission_id;
			arenaBossData.boss_id_	= arenaBossBattle.enemy_id;
			
			// The name and level come from the local enemy dictionary, not the response; when the
			// lookup returns null they keep their default values.
			BattleParam.CharacterParam param = GameSystem.instance.data_system.dictionary_data_system.GetEnemyParam(arenaBossData.boss_id_, 0);
			
			if(param != null)
			{
				arenaBossData.name_		= param.CharacterName;
				arenaBossData.level_	= param.level_;
			}
			
			arenaBossData.wait_ = arenaBossBattle.refresh_time;
			arenaBossData.prize_gem_ = arenaBossBattle.gem;
			arenaBossData.prize_medal_ = arenaBossBattle.battle_medal;
			
			// 討伐済みか(待ち時間が 0 なら未討伐)
			if(arenaBossData.wait_ == 0)
			{
				// defeat_ comes only from refresh_time: any non-zero wait counts as defeated.
				arenaBossData.defeat_ = false;
			}
			else
			{
				arenaBossData.defeat_ = true;
			}
			
			// アンロックしているか( 0=ロック中 、 1=解放)
			if(arenaBossBattle.mask_flag == 1)
			{
				arenaBossData.lock_ = false; // ロック中でない
			}
			else
			{
				arenaBossData.lock_ = true;  // ロック中
			}

			// Takes the two digits above the lowest four of the target mission id. For example,
			// 1234567 / 10000 = 123, and 123 % 100 = 23.
			int div = 10000;
			arenaBossData.unlock_story_ = (arenaBossBattle.target_mission_id / div) % 100;

			boss_list_.Add(arenaBossData);
		}

		return true;
	}
	
	// 自分情報取得
	public bool ConvGetRankingRecordData(getRankingRecordResponse res)
	{
		// A fresh object is built each call, and each of the three records (current, highest,
		// last) copies the same six fields from its response record.
		result_data_ = new ArenaResultData();

		result_data_.current_record_.score_ = res.arena_ranking_record.current_record.battle_score;
		result_data_.current_record_.ranking_ = res.arena_ranking_record.current_record.ranking;
		result_data_.current_record_.victory_ = res.arena_ranking_record.current_record.victory;
		result_data_.current_record_.defeat_ = res.arena_ranking_record.current_record.defeat;
		result_data_.current_record_.def_victory_ = res.arena_ranking_record.current_record.defense_victory;
		result_data_.current_record_.def_defeat_ = res.arena_ranking_record.current_record.defense_defeat;

		result_data_.highest_record_.score_ = res.arena_ranking_record.highest_record.battle_score;
		result_data_.highest_record_.ranking_ = res.arena_ranking_record.highest_record.ranking;
		result_data_.highest_record_.victory_ = res.arena_ranking_record.highest_record.victory;
		result_data_.highest_record_.defeat_ = res.arena_ranking_record.highest_record.defeat;
		result_data_.highest_record_.def_victory_ = res.arena_ranking_record.highest_record.defense_victory;
		result_data_.highest_record_.def_defeat_ = res.arena_ranking_record.highest_record.defense_defeat;
		
		result_data_.last_record_.score_ = res.arena_ranking_record.last_record.battle_score;
		result_data_.last_record_.ranking_ = res.arena_ranking_record.last_record.ranking;
		result_data_.last_record_.victory_ = res.arena_ranking_record.last_record.victory;
		result_data_.last_record_.defeat_ = res.arena_ranking_record.last_record.defeat;
		result_data_.last_record_.def_victory_ = res.arena_ranking_record.last_record.defense_victory;
		result_data_.last_record_.def_defeat_ = res.arena_ranking_record.last_record.defense_defeat;

		return true;
	}

	// 防衛リスト取得
	public bool ConvGetDefenseRecordListData(getDefenseRecordListResponse res)
	{
		// Replaces the whole defense record list with the entries from the response.
		record_list_ = new List<ArenaRecordData>();

        foreach (ArenaDefenseRecord ar in res.arena_defense_record_list.arena_defense_record)
		{
			ArenaRecordData data = new ArenaRecordData();
			
			data.medal_ = ar.battle_medal;
			data.score_ = ar.battle_score;
			data.rank_ = 0;		// ランキングフィールドが無い
			data.battle_title_ = ar.battle_title;
			data.armor_id_ = ar.costume_id;
			data.armor_lv_ = ar.costume_lv;
			data.armor_rare_ = ar.costume_rarity;
			data.defense_result_ = ar.defense_result;
			data.revenge_ = ar.revenge_flag;
			data.user_id_ = ar.user_id;
			data.battle_id_ = ar.defense_record_id;
			data.lv_ = ar.user_lv;
			data.name_ = ar.user_name;
			data.weapon_id_ = ar.weapon_id;
			data.weapon_lv_ = ar.weapon_lv;
			data.weapon_rare_ = ar.weapon_rarity;
			data.param_ = new List<ArenaEnemySoloData>();

			// Builds four party entries for each record. All four use the record's armor and
			// weapon ids at level 1 and rarity 1, not the record's own level and rarity values.
			for (int i = 0; i < 4; i++)
			{
				ArenaEnemySoloData dataSolo = new ArenaEnemySoloData();

				dataSolo.index_ = i;

				dataSolo.costume_ = new UserEquipParam();
				dataSolo.costume_.id = data.armor_id_;
				dataSolo.costume_.level = 1;
				dataSolo.costume_.rare = 1;

				dataSolo.weapon_ = new UserEquipParam();
				dataSolo.weapon_.id = data.weapon_id_;
				dataSolo.weapon_.level = 1;
				dataSolo.weapon_.rare = 1;

				data.param_.Add(dataSolo);
			}
			
			record_list_.Add(data);
		}

		return true;
	}

	public void DummyRecordData()
	{
		// Fills ten generated rows: medals 10–19, scores 950–1040 in steps of 10, and level 15 +
		// i.
		record_list_ = new List<ArenaRecordData>();
		
		for (int i = 0; i < 10; i++)
		{
			ArenaRecordData data = new ArenaRecordData();
			
			data.medal_ = 10 + i;
			data.score_ = 950 + (i * 10);
			data.battle_title_ = i;
			data.armor_id_ = SAMPLE_COSTUME_ID;
			data.armor_lv_ = 1;
			data.armor_rare_ = 3;
			data.defense_result_ = 0;
			// Only the fourth row (i == 3) is marked with revenge 1.
			if (i == 3)
			{
				data.revenge_ = 1;
			}
			else 
			{
				data.revenge_ = 0;
			}
			data.user_id_ = i;
			data.battle_id_ = i;
			data.lv_ = 15 + i;
			data.name_ = "ダミーマシーン";
			data.weapon_id_ = SAMPLE_WEAPON_ID;
			data.weapon_lv_ = 1;
			data.weapon_rare_ = 3;
			
			record_list_.Add(data);
		}
	}

	/// <summary>
	/// Shared by both public overloads. It keeps at most RANKING_VIEW_WIDTH rows, so a response
	/// with 60 rows stores only the first 50, in response order.
	/// </summary>
	private bool ConvGetRankingListData(List<ArenaUserRanking> arena_user_ranking, int update_time)
	{
		int row_count = 0;

		ranking_list_ = new List<ArenaRankingData>();
		
		foreach (ArenaUserRanking aur in arena_user_ranking)
		{
			ArenaRankingData data = new ArenaRankingData();
			
			data.offset_ = aur.recoad_number;
			data.score_ = aur.battle_score;
			data.title_ = aur.battle_title;
			data.armor_id_ = aur.costume_id;
			data.armor_lv_ = aur.costume_lv;
			data.armor_rare_ = aur.costume_rarity;
			data.rank_ = aur.rank;
			data.lv_ = aur.user_lv;
			data.name_ = aur.user_name;
			data.weapon_id_ = aur.weapon_id;
			data.weapon_lv_ = aur.weapon_lv;
			data.weapon_rare_ = aur.weapon_rarity;
			
			ranking_list_.Add(data);
			
			row_count++;
			if (row_count >= this.RANKING_VIEW_WIDTH)
			{
				break;
			}
		}
		
		// The int update time from the response is stored in the long field ranking_update_time_.
		ranking_update_time_ = update_time;
		
		return true;
	}
	// コンバート（ランキング画面）
	public bool ConvGetRankingListData(getRankingListOffsetResponse res)
	{
		// Both overloads pass the same kind of list and time to the private converter; each
		// ignores that method's return value and returns true itself.
		this.ConvGetRankingListData(res.arena_ranking_list.arena_user_ranking, res.arena_ranking_list.update_time);

		return true;
	}
	public bool ConvGetRankingListData(getRankingListResponse res)
	{
		this.ConvGetRankingListData(res.arena_ranking_list.arena_user_ranking, res.arena_ranking_list.update_time);
		return true;
	}

	public void DummyRankingData()
	{
		// Fifty generated rows with ranks 1–50 and scores from 1050 down to 1001, with the update
		// time fixed at 1000000.
		ranking_list_ = new List<ArenaRankingData>();

		for (int i = 0; i < 50; i++)
		{
			ArenaRankingData data = new ArenaRankingData();
			
			data.score_ = 1050 - i;
			data.armor_id_ = SAMPLE_COSTUME_ID;
			data.armor_lv_ = 1;
			data.armor_rare_ = 3;
			data.rank_ = i + 1;
			data.lv_ = 99;
			data.name_ = "ダミーネーター";
			data.weapon_id_ = SAMPLE_WEAPON_ID;
			data.weapon_lv_ = 1;
			data.weapon_rare_ = 3;

			ranking_list_.Add(data);
		}

		ranking_update_time_ = 1000000;
	}

	// コンバート（表彰ライン）
	public bool ConvGetRewardInfoData(getRewardInfoResponse res)
	{
		// Each border tier becomes one ArenaRewardData, and each of its reward entries keeps only
		// the count and master id.
		reward_list_ = new List<ArenaRewardData>();

        foreach (ArenaBorderReward param in res.arena_reward_info.arena_border_reward)
		{
			ArenaRewardData sender = new ArenaRewardData();
			sender.border_bottom_ = param.border_bottom;
			sender.border_top_ = param.border_top;
			
			sender.reward_ = new List<ArenaRewardSoloData>();

            foreach (WebClient.Struct.ArenaReward ar in param.arena_reward)
			{
				ArenaRewardSoloData yum_soldier = new ArenaRewardSoloData();

				yum_soldier.number_ = ar.reward_count;
				yum_soldier.master_id_ = ar.reward_master_id;
				
				sender.reward_.Add(yum_soldier);
			}
			
			reward_list_.Add(sender);
		}

		return true;
	}

	public void DummyRewardData()
	{
		// Fifteen generated tiers of ten ranks each: i = 0 covers ranks 1–10, and i = 14 covers
		// 141–150.
		reward_list_ = new List<ArenaRewardData>();
		
		for (int i = 0; i < 15; i++)
		{
			ArenaRewardData data = new ArenaRewardData();

			data.border_bottom_ = i * 10 + 10;
			data.border_top_ = i * 10 + 1;
			
			data.reward_ = new List<ArenaRewardSoloData>();
			
			for (int j = 0; j < 2; j++)
			{
				ArenaRewardSoloData reward = new ArenaRewardSoloData();
				
				// The first reward of each tier is one sample weapon; the second is 200 - 2i
				// sample items, so tier 14 gets 172.
				if (j == 0)
				{
					reward.number_ = 1;
					reward.master_id_ = SAMPLE_WEAPON_ID;
				}
				else 
				{
					reward.number_ = 200 - (i * 2);
					reward.master_id_ = SAMPLE_ITEM_ID;
				}

				data.reward_.Add(reward);
			}

			reward_list_.Add(data);
		}
	}

	private void DummyPlayerData()
	{
		// player_data_ ends up holding the first entry of the shared user character_param list.
		player_data_ = new UserCharacterParam();
		player_data_ = GameSystem.instance.data_system.user_param.character_param[0];
	}

	private void DummyResultData()
	{
	}
}
