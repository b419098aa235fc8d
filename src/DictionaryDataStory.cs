using System.Collections.Generic;
using WebClient.Struct;

/// ストーリー辞書
public class DictionaryDataStory : DictionaryDataBase<DictionaryParamStoryData, DictionaryStoryData>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<StoryData> in_list = dic_struct.story_list;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( StoryData in_data in in_list )
		{
			DictionaryStoryData member = new DictionaryStoryData();
			// The story and chapter ids are those of each chapter's first mission, as
			// GetSectionDataDictionary reads them from a mission id.
			foreach( ChapterData chapter in in_data.chapter_list )
			{
				int mission_id		= chapter.difficulty[0].secsion_list[0].mission_id;
				member.story_id		= Seven.ID_Kind.Mission.ReturnStoryNumber( mission_id );
				member.chapter_id.Add( Seven.ID_Kind.Mission.ReturnChapterNumber( mission_id ) );
			}
			member.title		= in_data.title;
			member.sub_title	= in_data.sub_title;
			member.gradation	= in_data.gradation;
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamStoryData in_param)
	{
		param_.list_ = new List<DictionaryStoryData>( in_param.list_ );
	}
}
