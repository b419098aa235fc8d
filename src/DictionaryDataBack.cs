using System.Collections.Generic;

/// 背景辞書
public class DictionaryDataBack : DictionaryDataBase<DictionaryParamBack, DictionaryBack>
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

	public override void SetParam(DictionaryParamBack in_param)
	{
		param_.list_ = new List<DictionaryBack>( in_param.list_ );
	}
}
