using System.Collections.Generic;
using WebClient.Struct;

/// レアリティレベル辞書
public class DictionaryDataRarityLevel : DictionaryDataBase<DictionaryParamRarityLevel, DictionaryRarityLevel>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicRarity> in_list = dic_struct.rarity;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		// The rows carry no type; the row at position i is GameDefine.TYPE i + 1 (character,
		// costume, weapon, symbol, ...), as the callers look them up.
		for( int i = 0; i < in_list.Count; ++i )
		{
			DictionaryRarityLevel member = new DictionaryRarityLevel();
			member.type			= i + 1;
			member.max_level	= in_list[i].max_level;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamRarityLevel in_param)
	{
		param_.list_ = new List<DictionaryRarityLevel>( in_param.list_ );
	}
}
