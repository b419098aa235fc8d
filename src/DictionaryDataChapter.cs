using System.Collections.Generic;

/// チャプター辞書
public class DictionaryDataChapter : DictionaryDataBase<DictionaryParamChapterData, DictionaryChapterData>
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

	public override void SetParam(DictionaryParamChapterData in_param)
	{
		param_.list_ = new List<DictionaryChapterData>( in_param.list_ );
	}
}
