using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

/// <summary>
/// The episode screen's list: one plate per episode, laid out on the grid; a tap on a plate plays
/// that episode's story in the Adventure scene, which then comes back to the episode screen.
/// </summary>
public class EpisodeListManager : MonoBehaviour
{
	/// <summary>
	/// One plate of the list: what a tap on it does.
	/// </summary>
	public class Plate : MonoBehaviour
	{
		public Action				callBack_tap;		//!< タップ

		// NGUI's touch on the plate.
		void OnClick()
		{
			callBack_tap();
		}
	}

	[SerializeField]
	private UIGrid					grid_;				//!< 並べるグリッド
	[SerializeField]
	private UILabel					plate_prefab_;		//!< プレートのタイトル

	private List<GameObject>		plate_list_ = new List<GameObject>();

	/// <summary>
	/// A character's episodes: each plays the story of its still.
	/// </summary>
	public void InstantiateEpisodes( List<EpisodeAndStillData> in_episodes )
	{
		Clear();
		foreach( EpisodeAndStillData episode in in_episodes )
		{
			KeyValuePair<string, string> path_file_pair = Seven.ResourcePath.ToStillAdvLocation( episode.id );
			AddPlate( "Episode" + episode.id, episode.text, path_file_pair.Key, path_file_pair.Value );
		}
		grid_.Reposition();
	}

	/// <summary>
	/// The event stories: each plays its event adventure.
	/// </summary>
	public void InstantiateEventEpisodes( List<EventEpisodeData> in_episodes )
	{
		Clear();
		foreach( EventEpisodeData episode in in_episodes )
		{
			AddPlate( "Event" + episode.episode_id, episode.title, "data/story/event/", episode.adv_id );
		}
		grid_.Reposition();
	}

	private void Clear()
	{
		foreach( GameObject plate in plate_list_ )
		{
			Destroy( plate );
		}
		plate_list_.Clear();
	}

	private void AddPlate( string in_name, string in_title, string in_path, string in_file )
	{
		UILabel label = Instantiate( plate_prefab_, grid_.transform );
		label.gameObject.name = in_name;
		label.text = in_title;
		label.gameObject.SetActive( true );
		Plate plate = label.gameObject.AddComponent<Plate>();
		plate.callBack_tap = () => Play( in_path, in_file );
		plate_list_.Add( label.gameObject );
	}

	private void Play( string in_path, string in_file )
	{
		GameSystem game_system = GameSystem.instance;
		AdventureDataSystem adventure_data = game_system.data_system.adventure_data_system;
		adventure_data.adventure_path = in_path;
		adventure_data.adventure_file = in_file;
		adventure_data.voice_id = 0;
		game_system.data_system.quest_data_system.quest_data.SetEpisode();
		EpisodeMain.Instance.is_next_scene_adv = true;
		game_system.sound_ctrl.PlaySE( "se_co_0001", false );
		game_system.scene_ctrl.setScene( "Adventure", false );
	}
}
