/*
 * Wraps server symbol data with master-dictionary lookups to produce display strings, a
 * level-scaled main effect value and a sell price. dictionary_data fetches the DictionarySymbol
 * for master_id and caches it until master_id changes. The name, rarity and main-effect getters
 * read through it and return an empty string, zero or a default when no entry exists. Effect
 * values are shown as plain numbers for additive types and with a percent sign otherwise, as
 * decided by IsAddType. CalcSellValue picks a rarity-based base value, adds a per-level amount and
 * pairs the total with a fixed item key.
 */
using System.Collections.Generic;

using MsgPack.Serialization;
using UnityEngine;

// ユーザーのシンボルデータ
[System.Serializable]
public class SymbolParam : WebClient.Struct.SymbolData {
	DictionaryDataSystem dict_system { get { return GameSystem.instance.data_system.dictionary_data_system; } }
	DictionarySymbol cached_dictionary_ = null;

	public SymbolParam() {
	}
	/// <summary>
	/// Copies the fields one by one. sub_effect gets a new list, so adding or removing sub effects
	/// on the copy leaves the source list alone, but the entries are added as they are.
	/// in_data.sub_effect must not be null, because AddRange rejects null.
	/// </summary>
	public SymbolParam(WebClient.Struct.SymbolData in_data) {
		instance_id = in_data.instance_id;
		master_id = in_data.master_id;
		level = in_data.level;
		status = in_data.status;
		item_type = in_data.item_type;
		item = in_data.item;
		
		sub_effect = new List<WebClient.Struct.SymbolEffect>();
		sub_effect.AddRange( in_data.sub_effect );
	}
	
	/// <summary>
	/// Goes through the copying constructor, so the clone gets its own sub_effect list and starts
	/// with an empty dictionary cache.
	/// </summary>
	public SymbolParam Clone() {
		return new SymbolParam( this );
	}

	public string GetSymbolName()	{ return dictionary_data == null ? string.Empty : dictionary_data.GetSymbolName(); }
	public string GetSymbolFlavorText() { return dictionary_data == null ? string.Empty : dictionary_data.GetSymbolFlavorText(); }
	/// <summary>
	/// Logs an error and falls back to rarity 1 when the dictionary entry is missing.
	/// symbol_dismantle_base_value_key then maps to the rarity-1 key rather than Dummy.
	/// </summary>
	public int GetSymbolRarity() {
		if (dictionary_data == null) {
			Debug.LogError(string.Format("Getting Symbol dictionary was failed. master_id {0}",  master_id));
			return 1;
		}
		return dictionary_data.GetSymbolRarity();
	}
	public string GetMainEffectName() { return dictionary_data == null ? string.Empty : dictionary_data.GetMainEffectName(); }
	public string GetMainEffectValue() {
		if (dictionary_data == null) {
			return string.Empty;
		}
		var value = MainEffectValue().ToString();
		if (IsAddType((GameDefine.SYMBOL_MAIN_PARAM)dictionary_data.symbol.main_effect_type)) {
			return value;
		}
			
		return value + "%";
	}
	/// <summary>
	/// Scales the dictionary's maximum effect value linearly by level against the maximum level for
	/// the rarity, then truncates toward zero. For example, a maximum of 100 at level 3 of 10 gives
	/// 100 × 0.3 = 30, and level 10 gives the full 100.
	/// </summary>
	public int MainEffectValue() {
		if (dictionary_data == null) {
			return 0;
		}
		var rarity = GetSymbolRarity();
		var max_value = dictionary_data.symbol.main_effect_value;
		var ratio = ((float)level / (float) EquipConstants.k_max_symbol_level( rarity ));
		return (int)(max_value * ratio);
	}

	/// <summary>
	/// NONE and any unknown value log a warning and return true, so such a value is shown without a
	/// percent sign.
	/// </summary>
	public bool	IsAddType( GameDefine.SYMBOL_SET_PARAM param ) {
		switch( param ) {
		case GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_HP:			{ return false; }
		case GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_ATK:			{ return false; }
		case GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_DEF:			{ return false; }
		case GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_SPEED:		{ return false; }
		case GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_CRITICAL_RATE:{ return true; }
		case GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_CRITICAL_POWER: { return true; }
		case GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_NONE:
		default:														Debug.LogWarning( "Invalid symbol param type passed." ); return true;
		}
	}
	public bool	IsAddType( GameDefine.SYMBOL_MAIN_PARAM param ) {
		switch( param ) {
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_CRITICAL_RATE_ADD:	{ return true; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_CRITICAL_ADD:	    { return true; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_HP_ADD:				{ return true; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_ATK_ADD:				{ return true; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_DEF_ADD:				{ return true; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_SPEED_ADD:			{ return true; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_HP_MULTIPLIER:		{ return false; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_ATK_MULTIPLIER:		{ return false; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_DEF_MULTIPLIER:		{ return false; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_SPEED_MULTIPLIER:	{ return false; }
		case GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_NONE:
		default:																Debug.LogWarning( "Invalid symbol param type passed." ); return true;
		}
	}
	public string GetSubEffectName( int in_index ) {
		var empty = string.Empty;
		// param_type indexes this table directly, so param_type must stay within 0 to 10. Index 0
		// maps to an empty key, and entries 7 to 10 repeat the names of entries 1 to 4.
		string[] param_name_list = { empty, "hp", "attack", "defence", "speed", "critical_rate", "critical_damage", "hp", "attack", "defence", "speed" };

        // Only an index past the end is checked. The lookup's text is used directly, so every name
        // in the table needs an entry in the text manager.
        if (in_index >= sub_effect.Count) {
			return empty;
		}
		var index = sub_effect[in_index].param_type;
		TextManager dict = GameSystem.instance.text_manager;
        TextManager.TextData text_data = dict.GetTextData(param_name_list[index]);

		return text_data.text;
	}
	
	public string GetSubEffectValue( int in_index ) {
        if (in_index >= sub_effect.Count)
        {
            return string.Empty;
        }
		var value = sub_effect[in_index].value.ToString();
		// The sub-effect type is read through the main-param enum, so whether it gets a percent
		// sign follows the main-effect table above.
		if (IsAddType((GameDefine.SYMBOL_MAIN_PARAM)sub_effect[in_index].param_type)) {
			return value;
		}
		return value + "%";
	}

	public DictionarySymbol dictionary_data {
		get {
			// The cached entry is fetched again when there is none, when it carries symbol id 0,
			// or when master_id no longer matches it. This means changing master_id on this object
			// picks up the right dictionary entry on the next read.
			if (cached_dictionary_ == null ||
				  cached_dictionary_.symbol.symbol_id == 0 ||
				  cached_dictionary_.symbol.symbol_id != master_id) {
				cached_dictionary_ = dict_system.GetSymbolDictionary(master_id);
			}
			return cached_dictionary_;
		}
	}

	private MagicNumber.MasterIndex symbol_dismantle_base_value_key
	{
		get
		{
			// Rarities 1 to 6 each map to their own key. Any other rarity logs an error and
			// returns Dummy.
			switch (GetSymbolRarity())
			{
				case 1: return MagicNumber.MasterIndex.SYMBOL_DISMANTL_BASE_1;
				case 2: return MagicNumber.MasterIndex.SYMBOL_DISMANTL_BASE_2;
				case 3: return MagicNumber.MasterIndex.SYMBOL_DISMANTL_BASE_3;
				case 4: return MagicNumber.MasterIndex.SYMBOL_DISMANTL_BASE_4;
				case 5: return MagicNumber.MasterIndex.SYMBOL_DISMANTL_BASE_5;
				case 6: return MagicNumber.MasterIndex.SYMBOL_DISMANTL_BASE_6;
			}

			Debug.LogError(string.Format("passed invalid rarity. master_id {0}", master_id));
			return MagicNumber.MasterIndex.Dummy;
		}
	}

	public KeyValuePair<int, int> CalcSellValue()
	{
		// The returned pair holds this fixed key first and the sell amount second.
		var gem_key = 70200001;
		var key = symbol_dismantle_base_value_key;
		if (key == MagicNumber.MasterIndex.Dummy)
		{
			return new KeyValuePair<int, int>(gem_key, 0);
		}

		// The amount is the rarity base plus the level add-on; for instance, a base of 100 and an
		// add value of 20 give 120. A Dummy key returns 0 before either dictionary is read.
		var base_value = dict_system.GetMagicNumberDictionary((int)key).magic_namber_num;
		var add_value = dict_system.GetSymbolCostDictionary(level).symbol_cost.add_sale_value;
		return new KeyValuePair<int, int>(gem_key, base_value + add_value);
	}
}
