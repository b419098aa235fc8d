/*
 * Keeps evolution cost entries and indexes them by rarity so the cost for a piece of equipment can
 * be looked up. SetDictionaryData, fed from parsed dictionary text, or SetParam, fed with clones,
 * fills param_.list_ and then calls MakeDictionary to rebuild rarity_costset_dictionary_.
 * GetDictionaryEvolution reads only that index, so it reflects the list only after one of those
 * two calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using WebClient.API.master;
using WebClient.API;

[System.Serializable]
public class DictionaryParamEvolution
{
	[SerializeField]
	public List<DictionaryEvolution>		list_				= new List<DictionaryEvolution>();
}

[System.Serializable]
public class DictionaryDataEvolution : DictionaryDataBase<DictionaryParamEvolution,		// ParamType
															DictionaryEvolution					// param_list 要素の型
															>
{
	const int k_max_rarity				= 6;
	const int k_common_cost_id_max		= 99999;
	const int k_common_costume_cost_id_max  = 29999;	// 防具・アクセサリの重複素材の最大値

	/// <summary>
	/// Cost entries for one rarity, sorted into these three groups by memoria_id range in
	/// MakeDictionary.
	/// </summary>
	class EvolutionCostSet
	{
		public DictionaryEvolution common_costume_cost;
		public Dictionary<int, DictionaryEvolution> unique_cost_dict = new Dictionary<int, DictionaryEvolution>();
		public Dictionary<int, DictionaryEvolution> common_weapon_cost_dict = new Dictionary<int, DictionaryEvolution>();
	}

	/// <summary>
	/// Maps a weapon's attribute to the memoria_id of its shared weapon cost entry; an attribute
	/// not listed here makes GetDictionaryEvolution throw for weapons.
	/// </summary>
	Dictionary<Attribute, int> attribute_to_costid = new Dictionary<Attribute, int>{
		{ Attribute.Fire, 30001 }, //火
		{ Attribute.Water, 30002 }, //水
		{ Attribute.Wind, 30003 }, //風
		{ Attribute.Shine, 30004 }, //光
		{ Attribute.Dark, 30005 }, //闇
	};

	Dictionary<int, EvolutionCostSet> rarity_costset_dictionary_ = new Dictionary<int, EvolutionCostSet>();

	public DictionaryEvolution GetDictionaryEvolution(UserEquipParam equip){
		DictionaryEvolution evolution;
		// A rarity outside 1..k_max_rarity has no cost set and throws KeyNotFoundException.
		EvolutionCostSet costset = rarity_costset_dictionary_[equip.rare];

		// An equipment-specific entry wins over the shared ones; a rarity 3 Fire weapon without
		// one falls back to the entry with memoria_id 30001.
		if (costset.unique_cost_dict.TryGetValue(equip.id, out evolution))
		{
			return evolution;
		}

		if(equip.kind_ == MemoriaKind.Weapon)
		{
			return costset.common_weapon_cost_dict[attribute_to_costid[equip.attribute]];
		}
		// All non-weapons of a rarity share one costume entry, which is null if that rarity had
		// none.
		return costset.common_costume_cost ;
	}

	// Start
	public void Start()
	{
		Init();
	}
	
	// 辞書データのテキストからデータを作成する
	public void SetDictionaryText(string	in_text)
	{
		ApiResponseStruct	res = JsonUtility.FromJson<ApiResponseStruct>( in_text );
		getDictionaryResponse get = JsonUtility.FromJson<getDictionaryResponse>( res.response );
		
		SetDictionaryData( get.dictionary );
	}
	
	public override void SetDictionaryData(AllDictionary		dic_struct)
	{
		List<DicEvolution>			param = dic_struct.evolution;
		
		// Returning early also skips MakeDictionary, so the previous index stays in use.
		if ( param.Count == 0 ) return;
		
		param_.list_.Clear();
		
		foreach( DicEvolution temp_param in param )
		{
			DictionaryEvolution	member		= new DictionaryEvolution();
			
			member.memoria_id				= temp_param.memoria_id;	
			member.rarity					= temp_param.rarity;
			member.cost_coin				= temp_param.coin;
			member.cost_item_list			= temp_param.cost_item_list;
			param_.list_.Add( member );	
		}
		MakeDictionary(param_.list_);
	}
	// パラメータをセットする
	public override void SetParam(DictionaryParamEvolution	in_param)
	{
		param_.list_.Clear();
		
		foreach( DictionaryEvolution temp_dictionary in in_param.list_ )
		{
			DictionaryEvolution		temp		= temp_dictionary.Clone();
			
			param_.list_.Add( temp );			
		}
		MakeDictionary(param_.list_);
	}

	void MakeDictionary(List<DictionaryEvolution> source)
	{
		// Replacing the whole index drops entries from any earlier list, and because only rarities
		// 1 to 6 are created, a source entry with any other rarity throws.
		rarity_costset_dictionary_ = new Dictionary<int, EvolutionCostSet>();

		for (int i = 1; i <= k_max_rarity; i++)
		{
			rarity_costset_dictionary_.Add(i, new EvolutionCostSet() );
		}

		foreach (var iter in source)
		{
			// Ids above 99999 are unique per equipment, 30000 to 99999 are shared weapon costs,
			// and 29999 or below is the costume cost; a repeated id in the first two ranges throws
			// from Dictionary.Add, while repeated costume entries leave the last one.
			if (iter.memoria_id > k_common_cost_id_max)
			{
				rarity_costset_dictionary_[iter.rarity].unique_cost_dict.Add(iter.memoria_id, iter );
			}
			else if (iter.memoria_id > k_common_costume_cost_id_max)
			{
				rarity_costset_dictionary_[iter.rarity].common_weapon_cost_dict.Add(iter.memoria_id, iter );
			}
			else
			{
				rarity_costset_dictionary_[iter.rarity].common_costume_cost = iter;
			}
		}
	}
}
