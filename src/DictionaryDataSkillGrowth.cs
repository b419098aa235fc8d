/*
 * Builds the skill growth table from the skill_growth rows of an AllDictionary, pairing each
 * growth id with its table, or takes a prepared list through SetParam.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// スキル成長テーブル辞書
public class DictionaryDataSkillGrowth : DictionaryDataBase<DictionaryParamSkillGrowth, DictionarySkillGrowth>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicSkillGrowth> in_list = dic_struct.skill_growth;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicSkillGrowth in_data in in_list )
		{
			DictionarySkillGrowth member = new DictionarySkillGrowth();
			member.growth_id	= in_data.skill_growth_id;
			// The growth table is assigned, not copied, so the entry and the row share the same
			// list object.
			member.growth_list	= in_data.growth_table;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamSkillGrowth in_param)
	{
		param_.list_ = new List<DictionarySkillGrowth>( in_param.list_ );
	}
}
