using System.Collections.Generic;
using WebClient.Struct;

/// ストラテジーショップ辞書
public class DictionaryDataStrategyShop : DictionaryDataBase<DictionaryParamStrategyShop, DictionaryStrategyShop>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		// The answer's rows are the table's own records.
		List<DictionaryStrategyShop> in_list = dic_struct.strategy_shop;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_ = new List<DictionaryStrategyShop>( in_list );
	}

	public override void SetParam(DictionaryParamStrategyShop in_param)
	{
		param_.list_ = new List<DictionaryStrategyShop>( in_param.list_ );
	}
}
