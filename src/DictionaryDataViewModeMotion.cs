/*
 * Builds the pose table from the pause_data rows of an AllDictionary, pairing each pause_id with
 * its state_name, or takes a prepared list through SetParam.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// ビューモードモーション(ポーズ)辞書
public class DictionaryDataViewModeMotion : DictionaryDataBase<DictionaryParamViewModeMotion, DictionaryViewModeMotion>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicPauseData> in_list = dic_struct.pause_data;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicPauseData in_data in in_list )
		{
			DictionaryViewModeMotion member = new DictionaryViewModeMotion();
			member.id			= in_data.pause_id;
			member.motion_name	= in_data.state_name;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamViewModeMotion in_param)
	{
		// Copying the list keeps later clears of this table off the caller's list.
		param_.list_ = new List<DictionaryViewModeMotion>( in_param.list_ );
	}
}
