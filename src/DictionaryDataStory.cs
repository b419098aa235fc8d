using System.Collections.Generic;

/// ストーリー辞書
public class DictionaryDataStory : DictionaryDataBase<DictionaryParamStoryData, DictionaryStoryData>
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

	public override void SetParam(DictionaryParamStoryData in_param)
	{
		param_.list_ = new List<DictionaryStoryData>( in_param.list_ );
	}
}
