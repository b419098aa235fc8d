/*
 * Builds the chain bonus package table from the chain_bonus_package rows of an AllDictionary. Each
 * package row becomes one entry. Its bonus_parameter list holds one item per bonus with the bonus
 * id, lottery weight and hit limit. Each of those items holds one lottery condition per
 * bonus_content row. All three levels are walked in the order they are given, and SetParam swaps
 * in a copy of a prepared list.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// チェインボーナスパッケージ辞書
public class DictionaryDataChainBonusPackage : DictionaryDataBase<DictionaryParamChainBonusPackage, DictionaryChainBonusPackage>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicChainBonusPackage> in_list = dic_struct.chain_bonus_package;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicChainBonusPackage in_data in in_list )
		{
			DictionaryChainBonusPackage member = new DictionaryChainBonusPackage();
			member.id = in_data.package_id;
			foreach( DicChainBonusData bonus in in_data.chain_bonus_list )
			{
				ChainBonusParameter param = new ChainBonusParameter();
				param.bonus_id	= bonus.chain_bonus_id;
				// The lottery weight is stored in priority unchanged; only the field name differs.
				param.priority	= bonus.lottery_weight;
				param.hit_limit	= bonus.lottery_limit;
				foreach( DicChainBonusLotteryContent content in bonus.bonus_content )
				{
					param.lottery.Add( new() {
						conditions			= (BattleChainBonusController.CHAIN_BONUS_CONDITION)content.lottery_cond_id,
						conditions_power	= content.lottery_cond_num,
						use_purpose			= (BattleChainBonusController.CHAIN_BONUS_PURPOSE)content.lottery_cond_expression,
					} );
				}
				member.bonus_parameter.Add( param );
			}
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamChainBonusPackage in_param)
	{
		param_.list_ = new List<DictionaryChainBonusPackage>( in_param.list_ );
	}
}
