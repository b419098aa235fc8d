/*
 * Converts the chain_bonus rows of an AllDictionary into DictionaryChainBonus entries in
 * param_.list_ and replaces the whole table, or takes a prepared list through SetParam.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// チェインボーナス辞書
public class DictionaryDataChainBonus : DictionaryDataBase<DictionaryParamChainBonus, DictionaryChainBonus>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicChainBonus> in_list = dic_struct.chain_bonus;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicChainBonus in_data in in_list )
		{
			DictionaryChainBonus member = new DictionaryChainBonus();
			member.id					= in_data.chain_bonus_id;
			member.type					= (BattleChainBonusController.CHAIN_BONUS_TYPE)in_data.effect_type;
			member.chain_bonus_power	= in_data.effect_amount;
			member.buff_turn			= in_data.buffer_time;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamChainBonus in_param)
	{
		// A new list, so a later Clear in SetDictionaryData leaves the caller's list untouched,
		// though both lists hold the same entries.
		param_.list_ = new List<DictionaryChainBonus>( in_param.list_ );
	}
}
