/*
 * Fills the awake cost table by wrapping each server row in a DictionaryAwakeCost.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// メモリア覚醒辞書
public class DictionaryDataAwakeCost : DictionaryDataBase<DictionaryParamAwakeCost, DictionaryAwakeCost>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicAwakeCost> in_list = dic_struct.awake_cost;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicAwakeCost in_data in in_list )
		{
			DictionaryAwakeCost member = new DictionaryAwakeCost();
			// The row is stored whole, so every awake field the server sends stays reachable.
			member.cost_item = in_data;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamAwakeCost in_param)
	{
		// A new list over the same entries as in_param.
		param_.list_ = new List<DictionaryAwakeCost>( in_param.list_ );
	}
}
