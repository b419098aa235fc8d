using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

/// <summary>
/// One plate of the mission story list. A main story plate reports its resource number when
/// tapped, or -1 while locked; an event or advent plate reports its story id.
/// </summary>
public class MissionSelectPlate : MonoBehaviour
{
	[SerializeField]
	private AssetBundleSprite		banner_;			//!< バナー
	[SerializeField]
	private LocalizeUILabel			explain_;			//!< 説明
	[SerializeField]
	private UISprite				gradation_;			//!< 背景グラデーション
	[SerializeField]
	private GameObject				lock_;				//!< 未開放表示

	public Action<int>				callBack_tap;		//!< タップ

	private int						tap_id_ = -1;

	/// <summary>
	/// A main story plate: in_number is the story's resource number.
	/// </summary>
	public void SetData( List<ReleaseStatus> in_mission_status, int in_number, DictionaryStoryData in_story, bool in_open )
	{
		tap_id_ = in_open ? in_number : -1;
		lock_.SetActive( !in_open );
	}

	/// <summary>
	/// An event or advent plate, open while it is listed.
	/// </summary>
	public void SetData( List<ReleaseStatus> in_mission_status, int in_number, DictionaryStoryData in_story, float in_get_time, MissionSystem in_mission_system )
	{
		tap_id_ = in_story.story_id;
		lock_.SetActive( false );
	}

	public void SetExplain( int in_number )
	{
		explain_.Key = "mission_explain_" + in_number;
	}

	public void SetGradation( string in_gradation )
	{
		gradation_.spriteName = in_gradation;
	}

	public void SetMainMissionAssetBundle( DictionaryStoryData in_story )
	{
		string file = "chapter_main_" + Seven.ID_Kind.Mission.ReturnResourceNumber( firstMissionId( in_story ) );
		banner_.LoadTexture( "AssetBundle/Banner/MissionBanners/ChapterAndADV/main/", file, file, true );
	}

	public void SetEventMissionAssetBundle( DictionaryStoryData in_story )
	{
		loadBanner( GameSystem.instance.data_system.mission_system.GetEventChapterDataDictionary( in_story.chapter_id[ 0 ] ) );
	}

	public void SetAdventMissionAssetBundle( DictionaryStoryData in_story )
	{
		loadBanner( GameSystem.instance.data_system.mission_system.GetAdventChapterDataDictionary( in_story.chapter_id[ 0 ] ) );
	}

	public void ResetData()
	{
		tap_id_ = -1;
		callBack_tap = null;
	}

	// NGUI's touch on the plate.
	void OnClick()
	{
		if( callBack_tap != null )
		{
			callBack_tap( tap_id_ );
		}
	}

	private int firstMissionId( DictionaryStoryData in_story )
	{
		DictionaryChapterData chapter = GameSystem.instance.data_system.dictionary_data_system.GetChapterDataDictionary( in_story.story_id, in_story.chapter_id[ 0 ] );
		return chapter.difficulty[ 0 ].secsion_list[ 0 ].mission_id;
	}

	private void loadBanner( DictionaryChapterData in_chapter )
	{
		KeyValuePair<string, string> path_file_pair = Seven.ResourcePath.ToMissionChapterBannerLocation( in_chapter.difficulty[ 0 ].secsion_list[ 0 ].mission_id );
		banner_.LoadTexture( path_file_pair.Key, path_file_pair.Value, path_file_pair.Value, true );
	}
}
