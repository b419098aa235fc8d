using System.Collections.Generic;
using WebClient.Struct;

/// 背景辞書
public class DictionaryDataBack : DictionaryDataBase<DictionaryParamBack, DictionaryBack>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		// The answer's rows are the table's own records.
		List<DictionaryBack> in_list = dic_struct.back;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_ = new List<DictionaryBack>( in_list );
	}

	public override void SetParam(DictionaryParamBack in_param)
	{
		param_.list_ = new List<DictionaryBack>( in_param.list_ );
	}
}
