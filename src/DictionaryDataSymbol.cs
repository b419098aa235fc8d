/*
 * Wraps each whole symbol row of an AllDictionary in a DictionarySymbol, whose helpers read names
 * and effect text from that row, or takes a prepared list through SetParam.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// 記章辞書
public class DictionaryDataSymbol : DictionaryDataBase<DictionaryParamSymbol, DictionarySymbol>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicSymbol> in_list = dic_struct.symbol;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicSymbol in_data in in_list )
		{
			DictionarySymbol member = new DictionarySymbol();
			member.symbol = in_data;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamSymbol in_param)
	{
		param_.list_ = new List<DictionarySymbol>( in_param.list_ );
	}
}
