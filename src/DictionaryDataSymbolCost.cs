/*
 * Wraps each whole symbol_cost row of an AllDictionary in a DictionarySymbolCost, keeping the
 * server's row order; SetParam instead replaces the table with a copy of a given list.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// 記章強化コスト辞書
public class DictionaryDataSymbolCost : DictionaryDataBase<DictionaryParamSymbolCost, DictionarySymbolCost>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicSymbolCost> in_list = dic_struct.symbol_cost;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicSymbolCost in_data in in_list )
		{
			DictionarySymbolCost member = new DictionarySymbolCost();
			member.symbol_cost = in_data;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamSymbolCost in_param)
	{
		param_.list_ = new List<DictionarySymbolCost>( in_param.list_ );
	}
}
