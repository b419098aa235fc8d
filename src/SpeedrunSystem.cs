/*
 * Holds the shared speedrun state that SpeedrunMain and SpeedrunBanner reach through
 * GameSystem.instance.data_system.speedrun_system; most members are plain get/set properties over
 * private fields. Two helpers turn data into strings: Create_remain_hp serialises each party's HP
 * to JSON, and return_kizuna_gauge joins the three kizuna values with commas. SpeedrunMain resets
 * the result, kizuna points, item list, party number and dead flags when its scene starts.
 */
using UnityEngine;
using System.Collections.Generic;
using WebClient;
using WebClient.Struct;
using LitJson;

public class SpeedrunSystem {
	/// <summary>
	/// Wrapper that makes the JSON carry the per-party lists under a hp_list field.
	/// </summary>
	public class RemainHpData {
		public List<List<int>> hp_list;

		public RemainHpData () {
			hp_list = new List<List<int>> ();
		}
	}

	/// <summary>
	/// SpeedrunMain.Start replaces this with a fresh instance, so every count returns to 0 and
	/// get_all_item_data to an empty list.
	/// </summary>
	public class SpeedrunResult {
		public int				chain_speedrun_point;
		public int				speed_bonus;
		public int				total_player_turn_count;
		public int				chain_bonus;
		public int				total_chain_count;
		public int				damage_bonus;
		public int				total_player_attack_damage;
		public int				get_exp;
		public int				total_exp;
		public int				rank_up;
		public int				get_point;
		public int				chain_strength_stone;
		public int				chain_friend_point;
		public int				speedrun_point;
		public int				all_speedrun_point;
		public List<GetItemData>	get_all_item_data = new List<GetItemData> ();
	}

	private bool	end_adventure_;
	private bool	is_return_;
	private int		is_still_;
	private int		episode_badge_;
	private int		have_still_cnt_;
	private int		necessary_still_cnt_;
	private int		select_area_data_;
	private int		flee_flag_;
	
	private bool								is_speedrun_;
	private bool								is_update_;
	private bool								is_revenge_;
	private int									floor_id_;
	private List<DungeonData>					area_data_list_ = new List<DungeonData> ();
	private List<BannerInfo>					banner_data_list_ = new List<BannerInfo> ();
	private List<SpeedrunTopStillData>			floor_still_data_ = new List<SpeedrunTopStillData> ();
	private List<GetItemData>					get_item_data_ = new List<GetItemData> ();
	private bool								is_first_floor_ = true;
	private FloorData							floor_data_ = new FloorData ();
	private ItemInfo							first_clear_bonus_ = new ItemInfo ();

	/// <summary>
	/// Exposed through party_number and reset to 0 by SpeedrunMain.ResetSpeedrunStatus.
	/// </summary>
	[SerializeField]
	private int									party_number_;
	private int attack_up;
	private int defense_up;

	public SpeedrunResultType					result_type_;
	/// <summary>
	/// One flag per party, matching the three parties read by Create_remain_hp. Cleared by
	/// SpeedrunMain.ResetSpeedrunStatus.
	/// </summary>
	public bool[]								is_dead_party_ = new bool[3];
	public SpeedrunResult						result_data = new SpeedrunResult ();
	/// <summary>
	/// Zeroed in SpeedrunMain.Start and written out by return_kizuna_gauge.
	/// </summary>
	public int[]								is_party_kizuna_point = new int[3];
	public List<SpeedrunActiveItem>				speedrun_active_item_ = new List<SpeedrunActiveItem> ();
	public int									difficulty_max = 1;
	public int select_item_id;
	public bool is_success;
	public List<AvatarParam> avatar_list = new List<AvatarParam>();

	public MenuGetProductListAPI menuGetProductListAPI;

	/// <summary>
	/// Reads parties 0 to 2 from the battle data. Each becomes one inner list of hp_ values in
	/// member order, for example {"hp_list":[[120,0],[95],[300,40]]}.
	/// </summary>
	public string Create_remain_hp()
	{
		RemainHpData remain_hp = new RemainHpData();
		for (int i = 0; i < 3; i++) {
			var hp_list = new List<int>();
			List<BattleParam.CharacterParam> param = GameSystem.instance.data_system.battle_data_system.GetPartyData(i).param_list;
			for (int j = 0; j < param.Count; j++) {
				hp_list.Add(param[j].hp_);
			}
			remain_hp.hp_list.Add(hp_list);
		}

		string parms = JsonMapper.ToJson(remain_hp);
		return parms;
	}

	/// <summary>
	/// Starts from null, which C# concatenation treats as empty. Values 3, 0 and 5 give "3,0,5",
	/// with commas only between entries.
	/// </summary>
	public string return_kizuna_gauge()
	{
		string gauge = null;
		for( int i = 0; i < 3; i++ )
		{
			gauge += is_party_kizuna_point[i].ToString();
			if( i < 2 )
			{
				gauge += ",";
			}
		}

		return gauge;
	}

	#region OTHER
	public bool end_adventure {
		get {
			return this.end_adventure_;
		}
		set {
			this.end_adventure_ = value;
		}
	}

	// スピードランフラグ
	public bool is_speedrun {
		get {
			return this.is_speedrun_;
		}
		set {
			this.is_speedrun_ = value;
		}
	}

	// 再戦フラグ
	public bool is_revenge {
		get {
			return this.is_revenge_;
		}
		set {
			this.is_revenge_ = value;
		}
	}

	// 更新フラグ
	public bool is_update {
		get {
			return this.is_update_;
		}
		set {
			this.is_update_ = value;
		}
	}

	// フロアIDを記憶しておく
	public int floor_id {
		get {
			return this.floor_id_;
		}
		set {
			this.floor_id_ = value;
		}
	}

	// パーティーの番号
	public int party_number {
		get {
			return this.party_number_;
		}
		set {
			this.party_number_ = value;
		}
	}

	// 付与させるパラメータ増加量
	public int add_attack_up {
		get {
			return this.attack_up;
		}
		set {
			this.attack_up = value;
		}
	}
	public int add_defense_up {
		get {
			return this.defense_up;
		}
		set {
			this.defense_up = value;
		}
	}

	public bool is_first_floor {
		get {
			return this.is_first_floor_;
		}
		set {
			this.is_first_floor_ = value;
		}
	}

	/// <summary>
	/// Set to false by SpeedrunMain.Awake each time the top menu scene loads.
	/// </summary>
	public bool is_return {
		get {
			return this.is_return_;
		}
		set {
			this.is_return_ = value;
		}
	}

	public int is_still {
		get {
			return this.is_still_;
		}
		set {
			this.is_still_ = value;
		}
	}

	public FloorData floor_data {
		get {
			return this.floor_data_;
		}
		set {
			this.floor_data_ = value;
		}
	}

	public ItemInfo first_clear_bonus {
		get {
			return this.first_clear_bonus_;
		}
		set {
			this.first_clear_bonus_ = value;
		}
	}

	public List<DungeonData> area_data_list {
		get {
			return this.area_data_list_;
		}
		set {
			this.area_data_list_ = value;
		}
	}

	/// <summary>
	/// SpeedrunBanner reads this both as its banner list and for each banner's jump_scene. The
	/// setter swaps in a whole new list.
	/// </summary>
	public List<BannerInfo> banner_data_list {
		get {
			return this.banner_data_list_;
		}
		set {
			this.banner_data_list_ = value;
		}
	}
	#endregion

	#region TOP_MENU
	public int episode_badge {
		get {
			return this.episode_badge_;
		}
		set {
			this.episode_badge_ = value;
		}
	}

	public int have_still_cnt {
		get {
			return this.have_still_cnt_;
		}
		set {
			this.have_still_cnt_ = value;
		}
	}

	public int necessary_still_cnt {
		get {
			return this.necessary_still_cnt_;
		}
		set {
			this.necessary_still_cnt_ = value;
		}
	}

	// 始まりの塔のフロア達
	public List<SpeedrunTopStillData> floor_still_data {
		get {
			return this.floor_still_data_;
		}
		set {
			this.floor_still_data_ = value;
		}
	}
	#endregion

	#region BOARD
	public int select_area_data {
		get {
			return this.select_area_data_;
		}
		set {
			this.select_area_data_ = value;
		}
	}
	#endregion

	// アイテムの情報たち
	public List<GetItemData> get_item_data {
		get {
			return this.get_item_data_;
		}
		set {
			this.get_item_data_ = value;
		}
	}

	public int flee_flag {
		get {
			return this.flee_flag_;
		}
		set {
			this.flee_flag_ = value;
		}
	}
}
