/*
 * Builds the costume set table from the costume_set rows of an AllDictionary, one
 * DictionaryCostumeset per row holding its costume id and four accessory ids, or takes a prepared
 * list through SetParam.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// コスチュームセット辞書
public class DictionaryDataCostumeset : DictionaryDataBase<DictionaryParamCostumeset, DictionaryCostumeset>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicCostumeSet> in_list = dic_struct.costume_set;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicCostumeSet in_data in in_list )
		{
			DictionaryCostumeset member = new DictionaryCostumeset();
			member.costume_id	= in_data.costume_id;
			member.accesary1_id	= in_data.accesary1_id;
			member.accesary2_id	= in_data.accesary2_id;
			member.accesary3_id	= in_data.accesary3_id;
			member.accesary4_id	= in_data.accesary4_id;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamCostumeset in_param)
	{
		// Copying the list lets SetDictionaryData clear the table later without touching the
		// caller's list.
		param_.list_ = new List<DictionaryCostumeset>( in_param.list_ );
	}
}
