/*
 * Represents one owned equipment piece, built either with defaults or from server EquipData, and
 * derives display, battle and sale values from it. Lookups go through the game-wide dictionary
 * data system. Base stats come from a costume or weapon dictionary chosen by
 * Seven.GetDictionaryKind, and symbol bonuses from fixed, main and sub effects summed into one
 * EquipmentParam. A single status integer encodes both the lock state and the main state. The sell
 * value merges dismantle items, strengthen stones derived from the power-up cost, and each
 * symbol's own value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// 装備パラメータ
[Serializable]
public class UserEquipParam
{
	/// 装備ID
	public int id = 0;

	/// インスタンスID
	public long instance_id = 0;

	/// Lv
	public int level = 1;

	/// 新規フラグ
	public bool new_flag;

	/// レアリティ
	public int rare = 1;

	/// 枠数
	public int rack = 1;

	/// スキルLv一覧
	public List<int> skill_level;

	/// 状態
	public int status = 0;

	/// シンボルリスト
	public List<SymbolParam> symbol = new List<SymbolParam>();

	/// コンストラクタ
	public UserEquipParam()
	{
		// The default holds 12 entries at level 1, the same count as
		// EquipConstants.k_num_skill_level_slots.
		skill_level = Enumerable.Repeat( 1, 12 ).ToList();
	}

	/// サーバーからのデータを基に初期化.
	public UserEquipParam( WebClient.Struct.EquipData source )
	{
		instance_id = source.instance_id;
		id = source.master_id;
		level = source.level;
		rare = source.rarity;
		rack = source.rack;
		skill_level = new List<int>();
		// Levels from every server entry are flattened in order into one list, so its length is
		// the sum of those lists' lengths rather than a fixed 12.
		foreach( var skill in source.skill_level_list )
			skill_level.AddRange( skill.skill_level );
		status = source.status;
		foreach( var symbolData in source.symbol )
		{
			var symbol = new SymbolParam( symbolData );
			this.symbol.Add( symbol );
		}
	}

	public MemoriaKind kind_ {
		get {
			// The kind is read from the digits above the seventh. For example, 21234567 / 10000000
			// = 2 gives Costume, while any other quotient, such as 3 or 0, gives Weapon.
			return id / 10000000 == 2 ? MemoriaKind.Costume : MemoriaKind.Weapon ;
		}
	}

	public int server_memoria_type {
		get {
			return Seven.GetDictionaryKind(id);
		}
	}

	public Attribute attribute {
		get {
			// A weapon takes its attribute from the last digit of its ID, so ID 31234564 yields
			// (Attribute)4. A costume always yields Attribute.None.
			return kind_ == MemoriaKind.Weapon ? (Attribute)(id % 10) : Attribute.None;
		}
	}

	/// クローン生成.
	public UserEquipParam Clone()
	{
		var result = (UserEquipParam)MemberwiseClone();
		// MemberwiseClone shares the lists, so skill_level is copied and each symbol is cloned on
		// its own into a fresh list.
		result.skill_level = new List<int>( skill_level );
		result.symbol = new List<SymbolParam>();
		foreach( var symbol in symbol )
		{
			result.symbol.Add( symbol.Clone() );
		}
		return result;
	}

	/// ロックされているか？
	public bool is_lock
	{
		get
		{
			// Status codes are 0 for neither, 2 for locked only, 4 for main only and 5 for both.
			// Any other value reads as neither locked nor main.
			return status == 5 || status == 2;
		}
		set
		{
			// Setting the lock keeps the current main state. Status 4 set to true becomes 5, and 5
			// set to false returns to 4.
			if( value )
				status = is_main ? 5 : 2;
			else
				status = is_main ? 4 : 0;
		}
	}

	/// 右chにセットされているか？
	public bool is_main
	{
		get
		{
			return status == 5 || status == 4;
		}
		set
		{
			// This mirrors is_lock and keeps the lock half. Status 2 set to main becomes 5, and 5
			// cleared becomes 2.
			if( value )
				status = is_lock ? 5 : 4;
			else
				status = is_lock ? 2 : 0;
		}
	}

	/// 素材にできるか？
	public bool can_be_material
	{
		get
		{
			// Equipment can be used as material only when it is neither locked nor set as main.
			return !is_lock
					&& !is_main;
		}
	}

	DictionaryEquipBase cached_dictionary_;
	public DictionaryEquipBase dictionary_data
	{
		get {
			// The cache is rebuilt when it is empty or its weapon_id no longer matches id, so
			// changing id forces a new lookup. A null result is looked up again on every read.
			if( cached_dictionary_ == null || cached_dictionary_.weapon_id != id ) {
				cached_dictionary_ = GetDictionaryData();
			}
			return cached_dictionary_;
		}
	}

	public DictionaryEquipBase GetDictionaryData()
	{
		DictionaryEquipBase dic = null;
		DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
		int dictionaryKind = Seven.GetDictionaryKind (id);
		// Kind 2 reads the costume dictionary and kind 3 the weapon dictionary. Any other kind
		// returns null.
		switch (dictionaryKind) 
		{
		case 2:
			{
				dic = dds.GetCostumeDictionary (id);
				break;
			}
		case 3:
			{
				dic = dds.GetWeaponDictionary (id);
				break;
			}
		}

		return dic;
	}

	/// 最大のレベルを取得.
	public int GetLevelMax()
	{
		return GetMaxLevelByRare( rare );
	}

	public int GetMaxLevelByRare( int rarity )
	{
		int dictionaryKind = Seven.GetDictionaryKind (id);
		DictionaryRarityLevel levelDic = dict_system.GetRarityLevelDictionary(dictionaryKind);

		// Rarity is 1-based, so rarity 1 reads max_level[0].
		return levelDic.max_level[rarity - 1];
	}

	/// レベル・レア度から現在の数値を返す.
	public BattleParam.EquipmentParam GetBaseParam()
	{
		// This calls GetDictionaryData directly and bypasses the dictionary_data cache.
		var equipBase = GetDictionaryData ();
		return equipBase.GetParam( level, rare, GetLevelMax() );
	}

	private BattleParam.EquipmentParam GetSymbolParamAdd( BattleParam.EquipmentParam param, int type, int value )
	{
		// Adds value to one stat chosen by type: 1 max HP, 2 attack, 3 defense, 4 speed, 5
		// critical rate, 6 critical power. Other types leave param unchanged. Callers reassign the
		// returned param, so this works whether EquipmentParam is a class or a struct.
		switch( type )
		{
		case 1:
			param.max_hp_ += value;
			break;
		case 2:
			param.attack_ += value;
			break;
		case 3:
			param.defense_ += value;
			break;
		case 4:
			param.speed_ += value;
			break;
		case 5:
			param.critical_rate_ += value;
			break;
		case 6:
			param.critical_power_ += value;
			break;
		}
		return param;
	}

	/// シンボル効果(固定効果)を含んだパラメータを返す.
	public BattleParam.EquipmentParam GetSymbolFixParam()
	{
		var result = new BattleParam.EquipmentParam();

		DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
		foreach(SymbolParam symbolParam in symbol) {
			WebClient.Struct.DicSymbol symbolDic = dds.GetSymbolDictionary(symbolParam.master_id).symbol;

			int effectType = symbolDic.set_effect_type;
			// The fixed effect uses the dictionary value as is, regardless of symbol level.
			int effectValue = symbolDic.set_effect_value;
			result = GetSymbolParamAdd( result, effectType, effectValue );
		}


		return result;
	}

	/// シンボル効果(メイン効果)を含んだパラメータを返す.
	public BattleParam.EquipmentParam GetSymbolMainParam()
	{
		var result = new BattleParam.EquipmentParam();

		DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
		foreach(SymbolParam symbolParam in symbol) {
			WebClient.Struct.DicSymbol symbolDic = dds.GetSymbolDictionary(symbolParam.master_id).symbol;

			int effectType = symbolDic.main_effect_type;
			// The main effect scales with the symbol's level, so a value of 10 at level 3 adds 30.
			int effectValue = symbolDic.main_effect_value * symbolParam.level;
			result = GetSymbolParamAdd( result, effectType, effectValue );
		}

		return result;
	}

	/// シンボル効果(サブ効果)を含んだパラメータを返す.
	public BattleParam.EquipmentParam GetSymbolSubParam()
	{
		var result = new BattleParam.EquipmentParam();

		foreach(SymbolParam symbolParam in symbol) {
			foreach(WebClient.Struct.SymbolEffect subEffect in symbolParam.sub_effect ) {
				int effectType = subEffect.param_type;
				// Sub effects come from the symbol instance rather than the dictionary, and each
				// is scaled by its own level.
				int effectValue = subEffect.value * subEffect.level;
				result = GetSymbolParamAdd( result, effectType, effectValue );
			}
		}
		return result;
	}

	/// シンボル効果(固定・メイン・サブ効果)を含んだパラメータを返す.
	public BattleParam.EquipmentParam GetSymbolParam()
	{
		var result = new BattleParam.EquipmentParam();

		// Fixed, main and sub bonuses are summed stat by stat into a fresh param, and each of the
		// three getters walks every symbol.
		var symbol_fix = GetSymbolFixParam();

		result.max_hp_ += symbol_fix.max_hp_;
		result.attack_ += symbol_fix.attack_;
		result.defense_ += symbol_fix.defense_;
		result.speed_ += symbol_fix.speed_;
		result.critical_rate_ += symbol_fix.critical_rate_;
		result.critical_power_ += symbol_fix.critical_power_;

		var symbol_main = GetSymbolMainParam();

		result.max_hp_ += symbol_main.max_hp_;
		result.attack_ += symbol_main.attack_;
		result.defense_ += symbol_main.defense_;
		result.speed_ += symbol_main.speed_;
		result.critical_rate_ += symbol_main.critical_rate_;
		result.critical_power_ += symbol_main.critical_power_;

		var symbol_sub = GetSymbolSubParam();

		result.max_hp_ += symbol_sub.max_hp_;
		result.attack_ += symbol_sub.attack_;
		result.defense_ += symbol_sub.defense_;
		result.speed_ += symbol_sub.speed_;
		result.critical_rate_ += symbol_sub.critical_rate_;
		result.critical_power_ += symbol_sub.critical_power_;

		return result;
	}

	/// base+シンボル効果の値を返す.
	public BattleParam.EquipmentParam GetBaseParamAddSymbolParam()
	{
		var param = GetBaseParam();
		var symbol_param = GetSymbolParam();

		param.max_hp_ += symbol_param.max_hp_;
		param.attack_ += symbol_param.attack_;
		param.defense_ += symbol_param.defense_;
		param.speed_ += symbol_param.speed_;
		param.critical_rate_ += symbol_param.critical_rate_;
		param.critical_power_ += symbol_param.critical_power_;
		return param;
	}

	/// シンボル発動時のエフェクト名.
	public string GetSymbolName()
	{
		// The text getters below read only the first symbol and return dash placeholders when
		// there are none.
		return IsSymbol() ==false ? "−−−−−−−" : symbol[0].GetSymbolName();
	}

	/// シンボル名称.
	/// @return	名前	2行分のフレーバーテキスト(目印で改行)
	public string GetSymbolFlavorText()
	{
		string ret = string.Empty;
		if(IsSymbol() == true)
		{
			ret = symbol[0].GetSymbolFlavorText ();
		}
		else
		{
			// The placeholder keeps the two-line shape of real flavor text.
			ret = "−−−−−−−−−−\n";
			ret+= "−−−−−−−−−−";
		}
		return ret;
	}

	/// メインの効果名称.
	public string GetMainEffectName()
	{
		return IsSymbol() == false ? "−−−−" : symbol[0].GetMainEffectName();
	}

	/// 引数で受け取りたいのはDictionarySymbolのindexの値。NOT server_symbol_list_id
	/// @param	in_id	5か1~4
	public string GetSubEffectName( int in_id )
	{
		return IsSymbol() == false ? "−−−−" : symbol[0].GetSubEffectName( in_id );
	}

	/// メインの効果値.
	public string GetMainEffectNum()
	{
		return IsSymbol() == false ? "−−−−" : symbol[0].GetMainEffectValue();
	}

	/// サブの効果値.
	/// @param	in_id	5か1~4
	public string GetSubEffectNum( int in_id )
	{
		return IsSymbol() == false ? "−−−−" : symbol[0].GetSubEffectValue( in_id );
	}

	/// シンボルを持っているか.
	public bool IsSymbol()
	{
		return symbol.Count > 0 ? true : false;
	}

	/// 魔石を使用した強化を行えるか？
	public bool can_use_magicstone
	{
		get
		{
			return dictionary_data.can_use_magicstone;
		}
	}

	/// 覚醒済みか
	public bool is_awaken {
		get {
			// Returns false when there is no dictionary entry or when the entry's parent_id equals
			// this id.
			return dictionary_data != null
					&& !( dictionary_data.parent_id == id );
		}
	}

	/// 覚醒可能か
	public bool is_awakable {
		get {
			return awake_data != null;
		}
	}

	/// 覚醒データ
	public DictionaryAwakeCost awake_data
	{
		get {
			DictionaryAwakeCost awakeDic = null;
			// is_awakable is true only when this lookup yields a non-null entry.
			dict_system.TryGetAwakeDictionary( id, out awakeDic );
			return awakeDic;
		}
	}

	/// 売却価格を計算.
	public Dictionary<int,int> CalcSellValue()
	{
		Dictionary<int,int> dic = new Dictionary<int,int>();
		DictionaryMemoriaDismantle memoriaDicDismantle = dict_system.GetMemoriaDismantleDictionary ( id );
		// Dictionary.Add throws if the dismantle list repeats a master_id.
		foreach( var item in memoriaDicDismantle.item_list ) {
			dic.Add( item.master_id, item.num );
		}

		//強化ストーン一定数追加
		dic.AddIfNoKey(GameDefine.StrengthenStoneID, 0);
		dic[ GameDefine.StrengthenStoneID ]
			+= CalcStrengthenStone();

		//シンボルの売却額も含める
		foreach( SymbolParam symbolParameter in symbol ) {
			var	 symbolValue = symbolParameter.CalcSellValue();
			// The lambda sums a symbol's amount onto any existing total for the same item ID.
			dic.AddOrMod(symbolValue.Key, symbolValue.Value
				,(current_total,symbol_value) => current_total + symbol_value);
		}
		
		return dic;
	}

	int CalcStrengthenStone()
	{
		// The result is one third, by integer division, of the cost summed from entry 2 up to the
		// current level. At level 4, CalcCost(1, 3) reads entries 2, 3 and 4, and a total of 100
		// gives 33. Level 1 gives 0.
		return CalcCost( 1, level - 1 ) / 3;   //現在のレベルまでに使われたお金×３分の１をストーンとして返す
	}

	int CalcCost( int current_levet, int count )
	{
		var cost = 0;
		for(int i = 0; i < count; i++)
		{
			// Reads powerup_dictionary from current_levet + 1 through current_levet + count.
			cost += dict_system.powerup_dictionary[current_levet + i + 1].num;
		}
		return cost;
	}

	RequirementTuple cached_requirement_;
	public RequirementTuple requirement
	{
		get {
			// Uses the same refresh rule as dictionary_data, keyed on require_master_id.
			if( cached_requirement_== null || cached_requirement_.require_master_id != id ) {
				cached_requirement_ = dict_system.requirement.GetRequirement( id ) ;
			}
			return cached_requirement_;
		}
	}

	DictionaryDataSystem dict_system
	{
		get {
			return GameSystem.instance.data_system.dictionary_data_system;
		}
	}

	public int GetCombatPower( long character_id = -1 )
	{
		// The default of -1 is narrowed from long to int and passed on as the character ID, and
		// the power is computed with CalculationType.All.
		var param = new CalculatedEquipParam( this, CalculatedEquipParam.CalculationType.All, (int)character_id );
		return param.conbat_powor;
	}
}
