/*
 * Holds the game's master-data tables, each a DictionaryData component assigned in the Inspector,
 * and offers typed lookups into their lists. Awake gathers the tables into dictionary_holders_.
 * The bulk operations (clear, save, load, fill from parsed JSON) walk that list in the same order.
 * Save and load start each table, then run a coroutine that waits until every table reports is_end
 * before raising this component's is_end (and, for loading, is_load). Server JSON is applied
 * synchronously through SetDictionaryType or over several frames through JsonParse, and enemy
 * lookups decode digits of the enemy ID to find the base entry, attribute and level.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using WebClient.API;
using WebClient.API.master;
using WebClient.Struct;

/// <summary>
/// ディクショナリ関連システム.
/// </summary>
public class DictionaryDataSystem : MonoBehaviour {

	//---.
	[SerializeField]
	private DictionaryDataUserRank user_rank_;

	[SerializeField]
	private DictionaryDataWeapon weapon_;

	[SerializeField]
	private DictionaryDataCostume costume_;

	[SerializeField]
	private DictionaryDataAccessory accessory_;

	[SerializeField]
	private DictionaryDataBack back_;

	[SerializeField]
	private DictionaryDataCostumeset costumeset_;

	[SerializeField]
	private DictionaryDataCharacter character_;

    //---.
    [SerializeField]
	private DictionaryDataAbility ability_;

	[SerializeField]
	private DictionaryDataStory story_data_;

	[SerializeField]
	private DictionaryDataChapter chapter_data_;

	[SerializeField]
	private DictionaryDataStrategyShop strategy_shop_;

	[SerializeField]
	private DictionaryDataItem item_;

	[SerializeField]
	private DictionaryDataEnemyParam enemy_param_;

	[SerializeField]
	private DictionaryDataDialog dialog_;

	[SerializeField]
	private DictionaryDataViewModeMotion view_mode_motion_;
    //---.
    [SerializeField]
	DictionaryDataSkillAttack skill_attack_ ;

	[SerializeField]
	DictionaryDataPassiveActionSkillAttack passive_skill_attack_ ;

    [SerializeField]
	private DictionaryDataExchange exchange_;

	//---.
	[SerializeField]
	private DictionaryDataMemoriaDismantle memoria_dismantle_;

    [SerializeField]
	private DictionaryDataPowerup power_up_;

	[SerializeField]
	private DictionaryDataEvolution evolution_;

	[SerializeField]
	private DictionaryDataAwakeCost awake_;

	[SerializeField]
	private DictionaryDataRarityLevel rarity_level_;

	[SerializeField]
	private DictionaryDataSymbol symbol_;
	[SerializeField]
	private DictionaryDataSymbolCost symbol_cost_;
    
	[SerializeField]
	private DictionaryDataIntimacyRank intimacy_rank_;

	[SerializeField]
	private DictionaryDataChainBonusPackage chain_bonus_package_;

	[SerializeField]
	private DictionaryDataChainBonus chain_bonus_;

	[SerializeField]
	private DictionaryDataArenaRank arena_rank_;

    [SerializeField]
	private DictionaryDataMagicNumber	magic_number_ ;

	[SerializeField]
	private DictionaryDataSkillGrowth	skill_growth_ ;

	[SerializeField] 
	private DictionaryDataEnemyAvatar	enemy_avatar_ ;

	[SerializeField]
	private DictionaryDataSummon summon_;

	[SerializeField]
	private DictionaryDataRequirement requirement_;
	/// <summary>
	/// link_pair_ and link_effect_ have no getters here; outside code reaches them through
	/// link_data, which Awake builds from both.
	/// </summary>
	[SerializeField]
	private DictionaryDataLinkPair link_pair_;
	[SerializeField]
	private DictionaryDataLinkEffect link_effect_;

	/// <summary>
	/// Null until Awake has run.
	/// </summary>
	public LinkDataAccessor link_data{ get; private set; }

	/// <summary>
	/// Every table, in the order Awake lists them. ClearDictionary, SaveDictionary, LoadDictionary,
	/// SetDictionary, SaveEnd and LoadEnd all walk this list, so a table left out of it is never
	/// cleared, saved, loaded, filled or waited on.
	/// </summary>
	private List<DictionaryData> dictionary_holders_;
	//-- Propaty.
	public bool	is_end{
		get{ return is_end_; }
	}
	/// <summary>
	/// SaveEnd, LoadEnd and JsonParse all write this flag: each sets it false on start and true on
	/// finish. While more than one of them runs, it reflects whichever wrote last.
	/// </summary>
	private bool	is_end_ = false;

	public bool	is_load{
		get{ return is_load_; }
	}
	/// <summary>
	/// Set only by LoadEnd: true when every table reported is_load after the most recent load.
	/// </summary>
	private bool	is_load_;

	/// <summary>
	/// Used only by JsonParse, which needs it assigned.
	/// </summary>
	[SerializeField]
	private ThreadJsonCtrl thread_json_ctrl_ = null;
	
	
	// パワーアップディクショナリ.
	public ReadOnlyDictionary<int, DictionaryPowerup> powerup_dictionary{
		// Passes through the power-up table's read-only map keyed by int.
		get{ return power_up_.powerup_dict; }
	}

	/// <summary>
	/// 親愛度ランク ディクショナリ取得.
	/// </summary>
	public DictionaryDataIntimacyRank IntimacyRank{
		// Returns the same object as intimacy_rank.
		get{ return intimacy_rank_; }
	}

	/// <summary>
	/// ユーザーランク ディクショナリ取得.
	/// </summary>
	public DictionaryDataUserRank user_rank{
		get{ return user_rank_; }
	}

    public DictionaryDataWeapon weapon{
        get{ return weapon_; }
    }

	/// <summary>
	/// コストューム ディクショナリ取得.
	/// </summary>
	public DictionaryDataCostume costume{
		get{ return costume_; }
	}

	/// <summary>
	/// アクセサリ ディクショナリ取得.
	/// </summary>
	public DictionaryDataAccessory accessory{
		get{ return accessory_; }
	}

	/// <summary>
	/// バック ディクショナリ取得.
	/// </summary>
	public DictionaryDataBack back{
		get{ return back_; }
	}

	/// <summary>
	/// コストューム ディクショナリ取得.
	/// </summary>
	public DictionaryDataCostumeset costumeset{
		get{ return costumeset_; }
	}
	/// <summary>
	/// キャラクター ディクショナリ取得.
	/// </summary>
	public DictionaryDataCharacter character{
		get{ return character_; }
	}

    /// <summary>
	/// アビリティ ディクショナリ取得.
	/// </summary>
	public DictionaryDataAbility ability {
		get{ return ability_; }
	}

	/// <summary>
	/// ストーリー ディクショナリ取得.
	/// </summary>
	public DictionaryDataStory	story_data{ 
		get{ return story_data_; }
	}

	/// <summary>
	/// チャプター ディクショナリ取得.
	/// </summary>
	public DictionaryDataChapter chapter_data{
		get{ return chapter_data_; }
	}

	/// <summary>
	/// ストラテジーショップ ディクショナリ取得.
	/// </summary>
	public DictionaryDataStrategyShop strategy_shop{
		get{ return strategy_shop_; }
	}

	/// <summary>
	/// アイテム ディクショナリ取得.
	/// </summary>
	public DictionaryDataItem item{ 
		get{ return item_; }
	}

	/// <summary>
	/// パラメタ ディクショナリ取得.
	/// </summary>
	public DictionaryDataEnemyParam enemy_param{ 
		get{ return enemy_param_; }
	}

	/// <summary>
	/// ダイアログ ディクショナリ取得.
	/// </summary>
	public DictionaryDataDialog dialog{
		get{ return dialog_; }
	}

	/// <summary>
	/// ビューモードモーション ディクショナリ取得.
	/// </summary>
	public DictionaryDataViewModeMotion view_mode_motion{
		get{ return view_mode_motion_; }
	}

	/// <summary>
	/// スキルアタック ディクショナリ取得.
	/// </summary>
	public DictionaryDataSkillAttack skill_attack{ 
		get { return skill_attack_; }
	}

	/// <summary>
	/// パッシブスキルアクションアタック ディクショナリ取得.
	/// </summary>
	public DictionaryDataPassiveActionSkillAttack passive_skill_attack{ 
		get { return passive_skill_attack_; }
	}

	/// <summary>
	/// 交換レシピ ディクショナリ取得.
	/// </summary>
	public DictionaryDataExchange exchange{ 
		get { return exchange_; }
	}

	/// <summary>
	/// メモリア分解 ディクショナリ取得.
	/// </summary>
	public DictionaryDataMemoriaDismantle memoria_dismantle{
		get{ return memoria_dismantle_; }
	}

	/// <summary>
	/// メモリアパワーアップ素材コスト ディクショナリ取得.
	/// </summary>
	public DictionaryDataPowerup power_up{
		get{ return power_up_; }
	}

	/// <summary>
	/// 進化レシピ ディクショナリ取得.
	/// </summary>
	public DictionaryDataEvolution evolution{
		get{ return evolution_; }
	}

	/// <summary>
	/// メモリア覚醒 ディクショナリ取得.
	/// </summary>
	public DictionaryDataAwakeCost awake{
		get{ return awake_; }
	}

	/// <summary>
	/// レアリティレベル ディクショナリ取得.
	/// </summary>
	public DictionaryDataRarityLevel	rarity_level{
		get{ return rarity_level_ ; }
	}

	/// <summary>
	/// シンボル強化値 ディクショナリ取得.
	/// </summary>
	public DictionaryDataSymbol	symbol{
		get{ return symbol_; }
	}
	public DictionaryDataSymbolCost symbol_cost{
		get{ return symbol_cost_; }
	}
	
	/// <summary>
	/// 親愛度ランク ディクショナリ取得.
	/// </summary>
	public DictionaryDataIntimacyRank intimacy_rank{ 
		get{ return intimacy_rank_ ; }
	}

	public DictionaryDataChainBonusPackage chain_bonus_package{ 
		get{ return chain_bonus_package_ ; }
	}

	/// <summary>
	/// チェインボーナス ディクショナリ取得.
	/// </summary>
	public DictionaryDataChainBonus chain_bonus{ 
		get{ return chain_bonus_ ; }
	}

	/// <summary>
	/// アリーナランク ディクショナリ取得.
	/// </summary>
	public DictionaryDataArenaRank arena_rank{ 
		get{ return arena_rank_ ; }
	}

    /// <summary>
	/// 魔法数列 ディクショナリ取得.
	/// </summary>
	public DictionaryDataMagicNumber magic_number{ 
		get{ return magic_number_; }
	}

	/// <summary>
	/// スキル成長テーブル ディクショナリ取得.
	/// </summary>
	public DictionaryDataSkillGrowth skill_growth{ 
		get{ return skill_growth_; }
	}

	/// <summary>
	/// 敵の見た目を取得.
	/// </summary>
	public DictionaryDataEnemyAvatar enemy_avatar{ 
		get{ return enemy_avatar_; }
	}

	/// <summary>
	/// 召喚獣
	/// </summary>
	public DictionaryDataSummon summon{
		get{ return summon_; }
	}
	/// <summary>
	/// ランダムロボ・クエストの必要数
	/// </summary>
	public DictionaryDataRequirement requirement{
		get{ return requirement_; }
	}

	// Awake.
	void	Awake() {
		// This order is the order in which tables are cleared, saved, loaded, filled and waited
		// on. A new serialized table must be added here to take part in any of those.
		dictionary_holders_ = new List<DictionaryData>()
		{
			user_rank_,
			weapon_,
			costume_,
			accessory_,
			back_,
			costumeset_,
			character_,
            ability_,
			story_data_,
			chapter_data_,
			strategy_shop_,
			item_,
			enemy_param_,
			dialog_,
			view_mode_motion_,
			skill_attack_,
			passive_skill_attack_,
            exchange_,
			memoria_dismantle_,
			power_up_,
			evolution_,
			awake_,
			rarity_level_,
			symbol_,
			symbol_cost_,
			intimacy_rank_,
			chain_bonus_package_,
			chain_bonus_,
			arena_rank_,
            magic_number_,
			skill_growth_,
			enemy_avatar_,
			summon_,
			requirement_,
			link_pair_,
			link_effect_,
		};
		link_data = new LinkDataAccessor(link_pair_, link_effect_);
	}

	//--------------------.

	/// <summary>
	/// アクセサリ アクセサリディクショナリーを取得.
	/// </summary>
	public DictionaryAccessory GetAccessoryDictionary(int in_id) {
		// Lookup pattern shared by most Get...Dictionary methods: a linear List.Find over the
		// table's list_ returns the first entry whose key matches. When none matches, it logs an
		// error and returns null, so callers must handle null.
		DictionaryAccessory		rtn = accessory_.param.list_.Find( _s => _s.accesary_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetAccessoryDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// ユーザーランク ディクショナリを取得.
	/// </summary>
	public DictionaryUserRank GetUserRankDictionary(int in_rank) {
		DictionaryUserRank	rtn = user_rank_.param.list_.Find( _s => _s.user_rank == in_rank );
		if( rtn == null ) {
			Debug.LogError("GetUserRankDictionary Find Error!! " + in_rank.ToString());
		}
		return	rtn;
	}
	public int GetMaxUserRank()
	{
		// Uses the number of rank entries as the highest rank; with ranks 1 to N listed once each,
		// that is N.
		return user_rank_.param.list_.Count;
	}

	/// <summary>
	/// 武器 ディクショナリを取得.
	/// </summary>
	public DictionaryWeapon GetWeaponDictionary(int in_id) {
		DictionaryWeapon		rtn = weapon_.param.list_.Find( _s => _s.weapon_id == in_id );
		if( rtn == null ) {
			// On a miss the log lists the requested ID followed by every weapon_id in the table,
			// one per line.
			string	err_txt = "GetWeaponDictionary Find Error!! " + in_id.ToString() + "\n";
			foreach( DictionaryWeapon dd_ in weapon_.param.list_ ) {
				err_txt += dd_.weapon_id.ToString() + "\n";
			}
			Debug.LogError(err_txt);
		}
		return	rtn;
	}

	/// <summary>
	/// コスチューム ディクショナリを取得.
	/// </summary>
	public DictionaryCostume GetCostumeDictionary(int in_id) {
		// Costume entries are matched on their weapon_id field, and a miss logs every such value.
		DictionaryCostume		rtn = costume_.param.list_.Find( _s => _s.weapon_id == in_id );
		if( rtn == null ) {
			string	err_txt = "GetCostumeDictionary Find Error!! " + in_id.ToString() + "\n";
			foreach( DictionaryCostume dd_ in costume_.param.list_ ) {
				err_txt += dd_.weapon_id.ToString() + "\n";
			}
			Debug.LogError(err_txt);
		}
		return	rtn;
	}
	
	/// <summary>
	/// バック ディクショナリを取得.
	/// </summary>
	public DictionaryBack GetBackDictionary(int in_id) {
		// Back entries are also matched on weapon_id.
		DictionaryBack		rtn = back_.param.list_.Find( _s => _s.weapon_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetBackDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// コスチューム セット ディクショナリを取得.
	/// </summary>
	public DictionaryCostumeset GetCostumesetDictionary(int in_id) {
		DictionaryCostumeset		rtn = costumeset_.param.list_.Find( _s => _s.costume_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetCostumesetDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}
	
	/// <summary>
	/// キャラクター ディクショナリを取得.
	/// </summary>
	public DictionaryCharacter GetCharacterDictionary(int in_id) {
		DictionaryCharacter		rtn = character_.param.list_.Find( _s => _s.id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetCharacterDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	public List<DictionaryCharacter> GetAllCharacterDictionary()
	{
		return character_.param.list_; 
	}

	/// <summary>
	/// アビリティ ディクショナリを取得.
	/// </summary>
	public DictionaryAbility GetAbilityDictionary(int in_id) {
        DictionaryAbility rtn = ability_.param.list_.Find(_s => _s.id == in_id);
		if( rtn == null ) {
			Debug.LogError("GetAbilityDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}
	
	/// <summary>
	/// アリーナランク ディクショナリを取得.
	/// </summary>
	public DictionaryArenaRank GetArenaRankDictionary(int in_score) {
		// Negative scores are clamped to 0. Find returns the first entry in list order whose score
		// is at most the given score, so the result depends on list_ order: with thresholds listed
		// 1000, 500, 0, a score of 700 picks the 500 entry.
		in_score = Math.Max(0 , in_score);
		DictionaryArenaRank		rtn = arena_rank_.param.list_.Find( _s => _s.score <= in_score );
		if( rtn == null ) {
			Debug.LogError("GetArenaRankDictionary Find Error!! " + in_score.ToString());
		}
		return	rtn;
	}
	
    /// <summary>
	/// 魔法数列 ディクショナリを取得.
	/// </summary>
	public DictionaryMagicNumber GetMagicNumberDictionary(int in_id) {
		DictionaryMagicNumber		rtn = magic_number_.param.list_.Find( _s => _s.id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetMagicNumberDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// ストーリーデータ ディクショナリを取得.
	/// </summary>
	public DictionaryStoryData GetStoryDataDictionary(int in_id) {
		DictionaryStoryData		rtn = story_data_.param.list_.Find( _s => _s.story_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetStoryDataDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// ストーリー数の取得.
	/// </summary>
	public int GetStoryCount() {
		int		story_count = story_data_.param.list_.Count;
		return	story_count;
	}

	/// <summary>
	/// チャプターデータ ディクショナリを取得.
	/// </summary>
	public DictionaryChapterData GetChapterDataDictionary( int story_id , int chapter_id ) {
		DictionaryChapterData	rtn = null;
		// There is no break, so if several entries share the story and chapter IDs, the last one
		// wins.
		foreach( DictionaryChapterData data_ in chapter_data_.param.list_ ) {
			if( data_.story_id == story_id && data_.chapter_id == chapter_id ) {
				rtn = data_;
			}
		}
		if( rtn == null ) {
			Debug.LogError("GetChapterDataDictionary Find Error!! storyID :" + story_id.ToString() + " , chapterID :" + chapter_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// チャプター数の取得.
	/// </summary>
	public int GetChapterCount() {
		int		chapter_count = chapter_data_.param.list_.Count;
		return	chapter_count;
	}

	/// <summary>
	/// セクションデータ ディクショナリを取得.
	/// </summary>
	public DictionarySectionData GetSectionDataDictionary(int in_id) {
		DictionarySectionData	rtn = null;
		DictionaryChapterData	chapter_data = null;
		
		// Seven.ID_Kind.Mission splits the mission ID into story and chapter numbers; the chapter
		// found with them is then searched for the section.
		int						story_id	 = Seven.ID_Kind.Mission.ReturnStoryNumber(in_id);
		int						chapter_id	 = Seven.ID_Kind.Mission.ReturnChapterNumber(in_id);
		
		foreach( DictionaryChapterData data_ in chapter_data_.param.list_ ){
			if( data_.story_id == story_id && data_.chapter_id == chapter_id ) {
				chapter_data = data_;
				break;
			}
		}
		// The break leaves only the inner loop, so the remaining difficulty arrays are still
		// scanned and a later match replaces an earlier one.
		foreach( DictionarySectionArray arry_ in chapter_data.difficulty ) {
			foreach( DictionarySectionData data_ in arry_.secsion_list ) {
				if( data_.mission_id == in_id ) {
					rtn = data_;
					break;
				}
			}
		}
		if( rtn == null ) {
			Debug.LogError("GetMissionInfoDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	public AvatarParam GetEnemyAvatar( int in_id ) {
		// Matched on instance_id.
		AvatarParam	rtn = enemy_avatar_.param.list_.Find( _s => _s.instance_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetEnemyAvatar Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// 召喚獣
	/// </summary>
	public WebClient.Struct.DicSummon GetSummonDictionary(int in_id) {
		WebClient.Struct.DicSummon		rtn = summon_.param.list_.Find( _s => _s.summon_id == in_id );
		if( rtn == null ) {
			Debug.LogError("DictionarySummon Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// ストラテジーショップ ディクショナリを取得.
	/// </summary>
	public DictionaryStrategyShop GetStrategyShopDictionary(int in_id) {
		DictionaryStrategyShop		rtn = strategy_shop_.param.list_.Find( _s => _s.id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetStrategyShopDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// メモリア分解 ディクショナリを取得.
	/// </summary>
	public DictionaryMemoriaDismantle GetMemoriaDismantleDictionary(int in_id) {
		DictionaryMemoriaDismantle	rtn = memoria_dismantle_.param.list_.Find( _s => _s.master_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetMemoriaDismantleDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// 進化レシピ ディクショナリを取得.
	/// </summary>
	public DictionaryEvolution	GetEvolutionDictionary( UserEquipParam equip ){
		return evolution_.GetDictionaryEvolution(equip);
	}

	/// <summary>
	/// メモリア覚醒 ディクショナリ取得.
	/// </summary>
	public bool TryGetAwakeDictionary(int in_id, out DictionaryAwakeCost awake_data) {
		// Assigns and tests in one expression: awake_data becomes the first entry whose
		// cost_item.memoria_id matches, or null, and the result says whether one was found. Unlike
		// the other lookups, it logs nothing on a miss.
		return (awake_data = awake_.param.list_.Find(_s => _s.cost_item.memoria_id == in_id)) != null;
	}
	
	/// <summary>
	/// レアリティレベル ディクショナリを取得.
	/// </summary>
	public DictionaryRarityLevel	GetRarityLevelDictionary( int in_id ){
		// Matched on the entry's type field.
		DictionaryRarityLevel res = rarity_level_.param.list_.Find( _s => _s.type == in_id );
		if( res == null ) {
			Debug.LogError("GetRarityLevelDictionary Find Error!! " + in_id.ToString());
		}
		return res;
	}

	/// <summary>
	/// シンボル強化値 ディクショナリを取得.
	/// </summary>
	public DictionarySymbol	GetSymbolDictionary( int in_id ){
		DictionarySymbol res = symbol_.param.list_.Find( _s => _s.symbol.symbol_id == in_id );
		if ( res == null ) {
			Debug.LogError("GetSymbolDictionary Find Error!! " + in_id.ToString());
		}
		return res;
	}
	public DictionarySymbolCost GetSymbolCostDictionary( int in_id )
	{
		// Keyed by symbol_cost.level, so in_id here is a level.
		DictionarySymbolCost res = symbol_cost_.param.list_.Find( _s => _s.symbol_cost.level == in_id );
		if ( res == null ) {
			Debug.LogError("GetSymbolCostDictionary Find Error!! " + in_id.ToString());
		}
		return res;
	}
	
	/// <summary>
	/// 親愛度ランク ディクショナリを取得.
	/// </summary>
	public DictionaryIntimacyRank GetIntimacyRankDictionary( int in_id ) {
		DictionaryIntimacyRank	rtn = intimacy_rank_.param.list_.Find( _s => _s.rank_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetIntimacyRankDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// チェインボーナスパッケージ ディクショナリを取得.
	/// </summary>
	public DictionaryChainBonusPackage GetChainBonusPackageDictionary( int in_id ) {
		DictionaryChainBonusPackage	rtn = chain_bonus_package_.param.list_.Find( _s => _s.id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetChainBonusPackageDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// チェインボーナス ディクショナリを取得.
	/// </summary>
	public DictionaryChainBonus GetChainBonusDictionary( int in_id ) {
		DictionaryChainBonus	rtn = chain_bonus_.param.list_.Find( _s => _s.id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetChainBonusDictionary Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}
	
	/// <summary>
	/// エネミーのパラメタ取得.
	/// </summary>
	public BattleParam.CharacterParam	GetEnemyParam( int in_id ,int level = 0) {
		
		// GetEnemyFairingID has already applied the attribute and variable flag from in_id. If it
		// returns null, the first enemy entry is used as a fallback, so an empty enemy table
		// throws here.
		BattleParam.CharacterParam	rtn = GetEnemyFairingID( in_id );
		if( rtn == null ) {
			Debug.LogError("GetEnemyParam Find Error!! " + in_id.ToString() + " \nLoadDummy!");
			rtn = enemy_param_.param.list_[0];
		}
		BattleParam.CharacterParam	cln = rtn.Clone() as BattleParam.CharacterParam;
		
		
		// Scaling applies only when the variable flag is set and level is at least 1. The flag is
		// set when the ID's second digit is not 2 or 3. Level 0, the default, keeps the entry's
		// fixed HP, attack and defense.
		if(cln.variable_param_flag && 1 <= level ){
			cln.max_hp_ = VariableParameterCalculation(
				cln.enemy_variable_parameter.variable_min_hp_,
				cln.enemy_variable_parameter.variable_max_hp_,
				level);

			cln.attack_ = VariableParameterCalculation(
				cln.enemy_variable_parameter.variable_min_attack_,
				cln.enemy_variable_parameter.variable_max_attack_,
				level);

			cln.defense_ = VariableParameterCalculation(
				cln.enemy_variable_parameter.variable_min_defense_,
				cln.enemy_variable_parameter.variable_max_defense_,
				level);
		}

		// Bosses get pinch_hp_ 5 and every other kind 10, whatever the table entry held.
		if(cln.kind_ == CharacterKind.kBoss)
		{
			cln.pinch_hp_ = 5;
		}
		else
		{
			cln.pinch_hp_ = 10;
		}


		
		return	cln;
	}
	
	/// <summary>
	/// 敵のIDから敵キャラクターのパラメータを出す
	/// </summary>
	public BattleParam.CharacterParam GetEnemyFairingID(int in_id){
		
		string variable_str  = String.Empty;
		string character_str = in_id.ToString();
		
		// The ID's second decimal digit decides the lookup. With 1, the enemy is variable and its
		// base entry is the first five digits followed by 000. With 2 or 3, the variable flag is
		// cleared and the ID is looked up as is. Any other digit keeps the flag and also looks up
		// the ID as is. The ID needs at least two digits, and five in the 1 case, or Substring
		// throws.
		variable_str = character_str.Substring(1,1);
		bool variable_flag = true;
		if(variable_str == "1"){
			// Example: 21234567 has second digit 1, becomes "21234" + "000", and is looked up as
			// 21234000.
			character_str = character_str.Substring(0,5);
			character_str += "000";
		}else if(variable_str == "2"){
			variable_flag = false;
		}else if(variable_str == "3"){
			variable_flag = false;
		}
		BattleParam.CharacterParam	rtn = enemy_param_.param.list_.Find( _s => _s.instance_id == int.Parse(character_str) );
		if( rtn == null )
		{
			Debug.LogError("GetEnemyFairingID Find Error!! " + int.Parse(character_str).ToString());
			return null;
		}
		BattleParam.CharacterParam	cln = rtn.Clone() as BattleParam.CharacterParam;
		cln.variable_param_flag = variable_flag;
		
		// The hundreds digit is the attribute: 21234567 / 100 = 212345, and % 10 gives 5.
		int atribute = (in_id / 100) % 10;
		
		cln.attribute_attack_  = cln.attribute_defense_ = (Attribute)atribute;
		
		// Replaces the last digit of OriginalCharacterID with the attribute: 7012 becomes 7010 + 5
		// = 7015.
		int original = cln.OriginalCharacterID;
		original -= original % 10;
		original += atribute;
		cln.OriginalCharacterID = original;
		// The returned object carries the requested ID, not the base entry's ID it was found
		// under.
		cln.instance_id = in_id;

		return cln;
	}

	/// <summary>
	/// 可変パラメータ物を計算して返す
	/// </summary>
	public int VariableParameterCalculation(int min_param, int max_param, int level){
		
		double variable_param = 0;
		double PI = 3.14159265358979323856;
		
		// Computes min + tan(0.45 * level degrees) * (max - min) * (0.5 + 0.005 * level). Level 0
		// gives min, and level 100 gives about max since tan 45° is 1 and the factor is 1.0. Level
		// 50 with min 100 and max 1100 gives 100 + 1000 * 0.4142 * 0.75 ≈ 410.7. Above level 100
		// the result passes max and grows quickly.
		variable_param = (double)(min_param + (Math.Tan((PI / 180d) * ((45d / 100 )* level)) * ((float)max_param - (double)min_param) * (0.5d + 0.5d / 100*level)));
		// The cast truncates toward zero, so 410.7 becomes 410.
		return (int)variable_param;
	}

	public int GetEnemyLevel(int id){
		string str = "0";
		str = id.ToString();
		// Reads the seventh and eighth digits and adds 1: for 21234567 that is 67 + 1 = 68. The ID
		// needs at least eight digits or Substring throws.
		str = str.Substring(6,2);
		int ret = int.Parse(str);
		ret = ret + 1;
		return ret;
	}

	public Attribute GetEnemyAttribute(int id){
		string str = "0";
		str = id.ToString();
		// Reads the sixth digit, which for an eight-digit ID is the hundreds digit that
		// GetEnemyFairingID also uses (5 for 21234567).
		str = str.Substring(5,1);
		int ret = int.Parse(str);
		
		Attribute att =(Attribute)ret;
		return att;
	}
	/// <summary>
	/// ダイアログデータ を取得.
	/// </summary>
	public DictionaryDialog GetDialogData(string in_id) {
		DictionaryDialog	rtn = dialog_.param.list_.Find( _s => _s.dialog_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetDialogData Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// ビューモードモーションデータ を取得.
	/// </summary>
	public DictionaryViewModeMotion GetViewModeMotion(int in_id) {
		DictionaryViewModeMotion	rtn = view_mode_motion_.param.list_.Find( _s => _s.id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetViewModeMotion Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// バックデータ数を取得.
	/// </summary>
	public int GetBackDataNum() {
		return back_.param.list_.Count;
	}


	/// <summary>
	/// バックデータを取得.
	/// </summary>
	public DictionaryBack GetBackData(int in_id) {
		// Indexes by list position, not by ID. An index outside 0 to Count - 1 throws
		// ArgumentOutOfRangeException before the null check, which only catches a null element.
		DictionaryBack		rtn = back_.param.list_[in_id];
		if( rtn == null ) {
			Debug.LogError("GetBackData Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// キャラクターディクショナリ数を取得.
	/// </summary>
	public int GetCharacterDictionaryDataNum() {
		return character_.param.list_.Count;
	}

	/// <summary>
	/// IDs come out in table order.
	/// </summary>
	public List<int> GetCharacterDictionaryIDList() {
		List<int> ret_list = new List<int>();

		foreach(DictionaryCharacter character in character_.param_.list_)
		{
			ret_list.Add(character.id);
		}
		return ret_list;
	}

	public List<int> GetItemDictionaryIDList()
	{
		return item_.param_.list_.Select(item_dic =>	item_dic.item_id).ToList();
	}

	/// <summary>
	/// キャラクターディクショナリデータを取得.
	/// </summary>
	public DictionaryCharacter GetCharacterDictionaryData(int in_id) {
		// Also indexes by position; the valid range is 0 to GetCharacterDictionaryDataNum() - 1.
		DictionaryCharacter		rtn = character_.param.list_[in_id];
		if( rtn == null ) {
			Debug.LogError("GetCharacterDictionaryData Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// 交換レシピ数を取得.
	/// </summary>
	public int GetExchangerecipeDictionaryNum() {
		return exchange_.param.list_.Count;
	}

	/// <summary>
	/// 交換レシピデータを取得.
	/// </summary>
	public DictionaryExchange GetExchangeDictionaryData(int in_id) {
		// Position index, valid from 0 to GetExchangerecipeDictionaryNum() - 1.
		DictionaryExchange		rtn = exchange_.param.list_[in_id];
		if( rtn == null ) {
			Debug.LogError("GetExchangeDictionaryData Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// モーションアタックデータを取得.
	/// </summary>
	public MotionAttackData GetMotionAttackData(int in_id) {
		MotionAttackData		rtn = skill_attack_.param.list_.Find( _s => _s.skill_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetMotionAttackData Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}

	/// <summary>
	/// 存在しないスキルID.
	/// </summary>
	public int	DUMMY_SKILL_ID{
		// Reads the first entry's skill_id, so the skill table must not be empty.
		get{ return skill_attack_.param.list_[0].skill_id; }
	}

	/// <summary>
	/// パッシブアクションアタックデータを取得.
	/// </summary>
	public PassiveActionMotionAttackData GetPassiveActionMotion(int in_id) {
		PassiveActionMotionAttackData		rtn = passive_skill_attack_.param_.list_.Find( _s => _s.skill_id == in_id );
		if( rtn == null ) {
			Debug.LogError("GetPassiveActionMotion Find Error!! " + in_id.ToString());
		}
		return	rtn;
	}	
	
	/// <summary>
	/// スキル成長テーブル データを取得.
	/// </summary>
	public List<SkillGrowth> GetSkillGrowth(int growth_table_id) {
		DictionarySkillGrowth rtn = skill_growth_.param_.list_.Find(_growth =>
			_growth.growth_id == growth_table_id);

		if(rtn == null)
		{
			Debug.LogError("GetSkillGrowth Find Error!! " + growth_table_id.ToString());
			// Unlike the entry lookups, this returns a list, so callers must check for null before
			// iterating.
			return null;
		}
		
		return rtn.growth_list;
	}
	
	/// <summary>
	/// ディクショナリをクリア.
	/// </summary>
	public void	ClearDictionary() {
		for( int cnt_ = 0 ; cnt_ < this.dictionary_holders_.Count ; cnt_++ ) {
			dictionary_holders_[cnt_].ClearDictionary();
		}
	}

	//========================================.
	//              SAVE Corutine.
	//========================================.

	/// <summary>
	/// ディクショナリ保存開始.
	/// </summary>
	public void	SaveDictionary() {
		for( int cnt_ = 0 ; cnt_ < this.dictionary_holders_.Count ; cnt_++ ) {
			dictionary_holders_[cnt_].SaveDictionary();
		}
		// The loop above only starts each holder's save; SaveEnd then waits for them to finish.
		this.StartCoroutine(SaveEnd());
	}

	/// <summary>
	/// 保存が終わるまで待機.
	/// </summary>
	public System.Collections.IEnumerator SaveEnd() {
		is_end_ = false;
		for( int cnt_ = 0 ; cnt_ < this.dictionary_holders_.Count ; cnt_++ ) {
			// Polls once per frame, holder by holder. A holder that never reports is_end keeps
			// this component's is_end false.
			while( dictionary_holders_[cnt_].is_end == false ) {
				yield return null;
			}
		}
		// One more frame passes after the last holder finishes before is_end is raised.
		yield return null;
		is_end_ = true;
	}

	//========================================.
	//              LOAD Corutine.
	//========================================.

	/// <summary>
	/// 静的ディクショナリ にする.
	/// </summary>
	public bool	LoadDictionary() {
		bool		rtn_ = true;
		for( int cnt_ = 0 ; cnt_ < this.dictionary_holders_.Count ; cnt_++ ) {
			// Each holder's return value is not read; success is reported later through is_load
			// once LoadEnd finishes.
			dictionary_holders_[cnt_].LoadDictionary();
		}

		this.StartCoroutine(LoadEnd());
		// Always true, so callers wait for is_end and then check is_load.
		return	rtn_;
	}

	public void	SetDictionaryType(string json_text)
	{
		// Synchronous counterpart of JsonParse. The envelope's response field holds the dictionary
		// payload as a JSON string, which the string overload of SetDictionary parses in turn.
		ApiResponseStruct		api_response = JsonUtility.FromJson<ApiResponseStruct>(json_text);
		this.SetDictionary(api_response.response);
	}

	public void	SetDictionary(string json_text){

		getDictionaryResponse res = JsonUtility.FromJson<getDictionaryResponse>(json_text);

		this.SetDictionary(res);
	}

	public void	SetDictionary(getDictionaryResponse in_data){
        for(int i = 0 ; i < this.dictionary_holders_.Count;++i){
            // Every holder receives the same dictionary object from the response.
            dictionary_holders_[i].SetDictionaryData(in_data.dictionary);
        }
	}

	/// <summary>
	/// Parses in two stages: the outer API envelope first, then the dictionary payload held as a
	/// string in its response field. is_end stays false until both stages finish and SetDictionary
	/// has run, or until a stage fails to parse.
	/// </summary>
	public System.Collections.IEnumerator	JsonParse(string in_json_text){
		is_end_ = false;

		// ThreadJsonCtrl does the parsing, and this coroutine polls its is_end once per frame.
		ThreadJson<ApiResponseStruct>		thread_response = thread_json_ctrl_.JsonParse<ApiResponseStruct>(in_json_text);
		while(!thread_response.is_end) {
			yield return null;
		}
		// A failed outer parse is logged and ends the coroutine with is_end set.
		if(thread_response.data == null) {
			Debug.LogError("DictionaryDataSystem.JsonParse response Error!!");
			is_end_ = true;
			yield break;
		}

		ThreadJson<getDictionaryResponse>	thread_dictionary = thread_json_ctrl_.JsonParse<getDictionaryResponse>(thread_response.data.response);
		while(!thread_dictionary.is_end) {
			yield return null;
		}
		// If this stage fails, a log is written and the coroutine ends with is_end set.
		if(thread_dictionary.data == null) {
			Debug.LogError("DictionaryDataSystem.JsonParse dictionary Error!!");
			is_end_ = true;
			yield break;
		}
		// is_end is raised only after every holder has been given the parsed data.
		this.SetDictionary(thread_dictionary.data);
		is_end_ = true;
	}

	public System.Collections.IEnumerator	LoadEnd() {
		is_end_ = false;
		for( int cnt_ = 0 ; cnt_ < this.dictionary_holders_.Count ; cnt_++ ) {
			while( !dictionary_holders_[cnt_].is_end ) {
				yield return null;
			}
		}
		// is_load_ starts true and is cleared by the first holder that did not load, so a single
		// failure makes the whole load report false.
		is_load_ = true;
		foreach(DictionaryData holder in dictionary_holders_){
			if(!holder.is_load){
				is_load_ = false;
				break;
			}
		}
		yield return null;
		is_end_ = true;
	}

	public bool	DebugBattleLoadDictionary() {
		bool		rtn_ = true;
		// Each call overwrites rtn_, so the value returned is magic_number_'s load result alone.
		// Only these tables are loaded and no LoadEnd coroutine starts, so is_end and is_load stay
		// unchanged.
		rtn_ = skill_attack_.LoadDictionary();
		rtn_ = character_.LoadDictionary();
		rtn_ = weapon_.LoadDictionary();
		rtn_ = costume_.LoadDictionary();
		rtn_ = costumeset_.LoadDictionary();
		rtn_ = accessory_.LoadDictionary();
		rtn_ = dialog_.LoadDictionary();
		rtn_ = ability_.LoadDictionary();
		rtn_ = accessory_.LoadDictionary();
		rtn_ = chain_bonus_package_.LoadDictionary();
		rtn_ = chain_bonus_.LoadDictionary();
		rtn_ = magic_number_.LoadDictionary();

		return	rtn_;
	}
}
