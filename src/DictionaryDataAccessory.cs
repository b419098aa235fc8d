/*
 * Builds the accessory table from the server's answer, turning each numeric place column into a
 * bool, or copies it from a saved param.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// アクセサリ辞書
public class DictionaryDataAccessory : DictionaryDataBase<DictionaryParamAccessory, DictionaryAccessory>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicAccesary> in_list = dic_struct.accesary;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		// Clearing first means a new answer replaces the table instead of adding to it.
		param_.list_.Clear();
		foreach( DicAccesary in_data in in_list )
		{
			DictionaryAccessory member = new DictionaryAccessory();
			member.accesary_id	= in_data.accesary_id;
			member.hair_style	= in_data.hair_style != 0;
			// Each place counts as used when its column is nonzero.
			// DictionaryAccessory.CheckConflict compares these bools.
			member.hat			= in_data.hat != 0;
			member.hair			= in_data.hair != 0;
			member.face			= in_data.face != 0;
			member.mouth		= in_data.mouth != 0;
			member.back			= in_data.back != 0;
			member.hip			= in_data.hip != 0;
			member.wrist		= in_data.wrist != 0;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamAccessory in_param)
	{
		param_.list_ = new List<DictionaryAccessory>( in_param.list_ );
	}
}
