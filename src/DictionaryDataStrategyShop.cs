using System.Collections.Generic;

/// ストラテジーショップ辞書
public class DictionaryDataStrategyShop : DictionaryDataBase<DictionaryParamStrategyShop, DictionaryStrategyShop>
{
	// Start
	public void Start()
	{
		Init();
	}

	/// <summary>
	/// The master API carries no rows for this table, so the table keeps what it holds.
	/// </summary>
	public override void SetDictionaryData(WebClient.Struct.AllDictionary dic_struct)
	{
	}

	public override void SetParam(DictionaryParamStrategyShop in_param)
	{
		param_.list_ = new List<DictionaryStrategyShop>( in_param.list_ );
	}
}
