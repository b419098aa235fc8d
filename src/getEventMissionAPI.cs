/*
 * Fetches event mission data and flattens it into two lists stored on the shared MissionSystem:
 * one entry per story and one per chapter across all stories. Success walks the stories in
 * response order and uses the fields story_id and adventure_number as counters. SetStoryData,
 * SetChapterData and SetSectionArray read those counters, so the helpers give correct numbers only
 * when called from this loop in this order. Each chapter's sections are copied per difficulty, and
 * the enemies and drops are copied beneath them.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.Struct;
using WebClient.API.mission;
public class getEventMissionAPI : MenuAPIBase<getEventResponse, getEventAPI>
{
	/// <summary>
	/// Two-digit label counter for sections of type 7. It is reset to 1 at each story and advanced
	/// by SetSectionArray, so the numbering runs across all chapters and difficulties of one story.
	/// </summary>
	private int adventure_number = 1;
	/// <summary>
	/// Zero-based index of the story being converted, stamped on both story and chapter entries;
	/// for example, the third story in the response gets 2.
	/// </summary>
	private int story_id = 0;

	public getEventMissionAPI() : base()
	{
	}

	// API送信
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}
	protected override void Success(getEventResponse res)
	{
		base.Success(res);

		// エラーチェック
		if(res.story_list.Count == 0){
			// An empty story list is only logged; processing continues and stores empty lists.
			UnityEngine.Debug.Log("データにエラーがありそうです");
		}

		MissionSystem mission_system = GameSystem.instance.data_system.mission_system;

		DictionaryStoryData dictionary_story_data = new DictionaryStoryData();
		DictionaryChapterData dictionary_chapter_data = new DictionaryChapterData();
		List<DictionaryStoryData> dictionary_story_data_list = new List<DictionaryStoryData>();
		List<DictionaryChapterData> dictionary_chapter_data_list = new List<DictionaryChapterData>();

		// ストーリーデータを設定
		story_id = 0;
		foreach(var story_data in res.story_list)
		{
			dictionary_story_data = new DictionaryStoryData();
			dictionary_story_data = SetStoryData(story_data);
			dictionary_story_data_list.Add(dictionary_story_data);

			// チャプターデータを設定
			adventure_number = 1;
			foreach(var chapter_data in story_data.chapter_list)
			{
				dictionary_chapter_data = new DictionaryChapterData();
				dictionary_chapter_data = SetChapterData(chapter_data);
				dictionary_chapter_data_list.Add(dictionary_chapter_data);
			}
			story_id++;
		}

		// Both lists are replaced rather than merged, and the receive time is recorded with them.
		mission_system.event_story_data = dictionary_story_data_list;
		mission_system.event_chapter_data = dictionary_chapter_data_list;

		mission_system.get_event_data_time_ = this.recieved_time;

	}

	// ストーリーデータを設定する
	public DictionaryStoryData SetStoryData(StoryData dic_data)
	{
		DictionaryStoryData story_data = new DictionaryStoryData();

		story_data.story_id = story_id;

		foreach(var chapter_list in dic_data.chapter_list)
		{
			// The chapter id comes from the first section of the first difficulty, so each chapter
			// needs at least one difficulty holding at least one section.
			int chapter_id = Seven.ID_Kind.Mission.ReturnEventNumber(chapter_list.difficulty[0].secsion_list[0].mission_id);
			story_data.chapter_id.Add(chapter_id);
		}

		story_data.title = dic_data.title;
		story_data.sub_title = dic_data.sub_title;
		story_data.banner = "";
		story_data.gradation = dic_data.gradation;

		return story_data;
	}

	// チャプターデータを設定
	public DictionaryChapterData SetChapterData(ChapterData dic_data)
	{
		DictionaryChapterData chapter_data = new DictionaryChapterData();

		chapter_data.story_id = story_id;
		// This uses the same derivation as SetStoryData, which keeps a story's chapter_id list
		// matching the chapter_id of its chapter entries.
		int chapter_id = Seven.ID_Kind.Mission.ReturnEventNumber(dic_data.difficulty[0].secsion_list[0].mission_id);
		chapter_data.chapter_id = chapter_id;
		chapter_data.title = dic_data.title;
		chapter_data.banner = "";
		chapter_data.transition_flag = dic_data.transition_flag;

		SetSectionArray(chapter_data, dic_data.difficulty);

		return chapter_data;
	}

	// 難易度別リストを設定する
	private void SetSectionArray(DictionaryChapterData chapter_data, List<SectionArray> difficulty)
	{
		DictionarySectionArray dictionary_section_array = new DictionarySectionArray();
		DictionarySectionData section_data = new DictionarySectionData();

		foreach(var difficulty_list in difficulty)
		{
			dictionary_section_array = new DictionarySectionArray();
			foreach(var secsion_list in difficulty_list.secsion_list)
			{
				section_data = new DictionarySectionData();
				section_data.mission_id = secsion_list.mission_id;
				section_data.name = secsion_list.name;
				section_data.type = secsion_list.type;
				section_data.rank = secsion_list.rank;
				section_data.stamina = secsion_list.stamina;
				section_data.exp = secsion_list.exp;
				section_data.remain_time = secsion_list.remain_time;
				section_data.gradation = secsion_list.gradation;
				section_data.status = secsion_list.status;
				section_data.nodeath_reward.id = secsion_list.nodeath_reward.id;
				section_data.nodeath_reward.cnt = secsion_list.nodeath_reward.cnt;

				// For example, three type-7 sections in one story get "01", "02" and "03";
				// sections of other types get no adventure number.
				if(secsion_list.type == 7){
					section_data.adventure_number = String.Format("{0:D2}", adventure_number);
					adventure_number++;
				}

				// エネミーリストを設定する
				SetEnemyList(section_data, secsion_list.enemy_list);

				dictionary_section_array.secsion_list.Add(section_data);
			}
			chapter_data.difficulty.Add(dictionary_section_array);
		}
	}

	// エネミーリストを設定する
	private void SetEnemyList(DictionarySectionData section_data, List<EnemyInfo> data_list)
	{
		DictionaryEnemyInfo enemy_info = new DictionaryEnemyInfo();
		foreach(var data in data_list)
		{
			enemy_info = new DictionaryEnemyInfo();
			enemy_info.enemy_id = data.enemy_id;
			enemy_info.is_boss = data.is_boss;
			foreach(var items in data.drop_item_list)
			{
				enemy_info.drop_item_list.Add(items);
			}

			section_data.enemy_list.Add(enemy_info);
		}
	}
}
