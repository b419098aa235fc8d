/*
 * Flattens the story_list of an AllDictionary into one DictionaryChapterData per chapter, story by
 * story and then chapter by chapter. The story and chapter numbers of each chapter come from the
 * mission id of its first section at its first difficulty. The sections of every difficulty are
 * copied along with their enemies. Sections of type 7 also get a two-digit adventure number that
 * keeps counting through all chapters of the same story.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// チャプター辞書
public class DictionaryDataChapter : DictionaryDataBase<DictionaryParamChapterData, DictionaryChapterData>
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
		foreach( StoryData story in in_list )
		{
			// Adventure sections are numbered from 01 through each story, as for the advent quests.
			int adventure_number = 1;
			foreach( ChapterData in_data in story.chapter_list )
			{
				DictionaryChapterData member = new DictionaryChapterData();
				// Requires a first difficulty that holds a first section; a chapter without one
				// fails at this index.
				int mission_id			= in_data.difficulty[0].secsion_list[0].mission_id;
				member.story_id			= Seven.ID_Kind.Mission.ReturnStoryNumber( mission_id );
				member.chapter_id		= Seven.ID_Kind.Mission.ReturnChapterNumber( mission_id );
				member.title			= in_data.title;
				member.banner			= in_data.banner;
				member.transition_flag	= in_data.transition_flag;
				member.event_item_list	= in_data.event_item_list;
				member.manage_shop_id	= in_data.manage_shop_id;
				member.event_flag		= in_data.event_flag;

				foreach( SectionArray array in in_data.difficulty )
				{
					DictionarySectionArray sections = new DictionarySectionArray();
					foreach( SectionData data in array.secsion_list )
					{
						DictionarySectionData section	= new DictionarySectionData();
						section.mission_id				= data.mission_id;
						section.name					= data.name;
						section.type					= data.type;
						section.rank					= data.rank;
						section.stamina					= data.stamina;
						section.exp						= data.exp;
						section.remain_time				= data.remain_time;
						section.gradation				= data.gradation;
						section.status					= data.status;
						section.nodeath_reward			= data.nodeath_reward;
						if( data.type == 7 )
						{
							// D2 pads to at least two digits: the first type 7 section gives "01",
							// the tenth "10" and the hundredth "100".
							section.adventure_number	= string.Format( "{0:D2}", adventure_number );
							adventure_number++;
						}
						foreach( EnemyInfo enemy in data.enemy_list )
						{
							DictionaryEnemyInfo enemy_info	= new DictionaryEnemyInfo();
							enemy_info.enemy_id				= enemy.enemy_id;
							enemy_info.is_boss				= enemy.is_boss;
							// Copied, so the table's drop list is a separate list from the row's.
							enemy_info.drop_item_list		= new List<int>( enemy.drop_item_list );
							section.enemy_list.Add( enemy_info );
						}
						sections.secsion_list.Add( section );
					}
					member.difficulty.Add( sections );
				}
				param_.list_.Add( member );
			}
		}
	}

	public override void SetParam(DictionaryParamChapterData in_param)
	{
		param_.list_ = new List<DictionaryChapterData>( in_param.list_ );
	}
}
