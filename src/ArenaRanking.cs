/*
 * Runs the arena ranking screen. On each spawn it sets the name board and then either shows a
 * no-data popup that sends the menu back, or prints the time of the last ranking update. It also
 * registers a back-key handler, which OnDespawned removes again. ArenaMain is found by object name
 * in Awake, so that object must exist by then. Search and back actions move menu_base_ to a named
 * state, and SetConnect asks the data list for a direct reload.
 */
using UnityEngine;
using System.Collections;
using System;

public class ArenaRanking : MonoBehaviour {

	private ArenaMain main_ = null;
	[SerializeField] private MenuPrefabBase menu_base_ = null;
	[SerializeField] private ArenaRankingDataList data_list_ = null;
	[SerializeField] private UILabel time_text_ = null;
	[SerializeField] private UILabel search_text_ = null;

	public ArenaRankingDataList data_list
	{
		get{ return data_list_; }
		set{ data_list_ = value; }
	}

	// Use this for initialization
	void Awake()
	{
		var main_obj = GameObject.Find( "ArenaMain" );
		// main_ is looked up once and used for the name board on every spawn.
		main_        = main_obj.GetComponent<ArenaMain>();
	}

	void Start()
	{

	}

	void OnSpawned()
	{
		var system = GameSystem.instance.data_system.arena_system;

		main_.SetNameBoard( "arena_title_ranking" );
		// An empty ranking list shows a popup and then leaves the screen. Otherwise the update
		// time is shown.
		if( system.ranking_list.Count <= 0 )
		{
			StartCoroutine( PopupCoroutine() );
		}
		else
		{
			SetTimeLabel( system.ranking_update_time );
		}
		
		GameSystem.instance.button_system.back_key.enabled = true;
		// This handler is pushed on every spawn and popped in OnDespawned, so the back key's stack
		// stays balanced.
		GameSystem.instance.button_system.back_key.Push( PushBackKey );
	}

	void OnDespawned()
	{
		// 戻る押下時イベント解除
		GameSystem.instance.button_system.back_key.Pop();
	}

	IEnumerator PopupCoroutine()
	{
		bool popup_closed = false;

		PopupSystem popup_system = GameSystem.instance.popup_system;
		PopupParam popup_param = new PopupParam
		{
			popup_mode_ = PopupMode.Normal,
			header_text_key_ = "arena_ranking_nodata_title",
			popup_text_key_ = "arena_ranking_nodata",
			ok_call_back_ = () => {
				PopupClose();
			},
			end_animation_call_back_ = () => {
				popup_closed = true;
			},
		};

		popup_system.param_ = popup_param;
		popup_system.OpenWindow();

		//ポップアップ終了まで待つ
		while( !popup_closed ) yield return null;
		// The state changes only after the popup's close animation reports its end, not when OK is
		// pressed.
		menu_base_.NextState( "BackButton" );
	}

	void PopupClose()
	{
		PopupSystem popup_system = GameSystem.instance.popup_system;
		
		popup_system.Close();
	}

	public void SetTimeLabel( long in_time )
	{
		// A time of 0 hides the label entirely.
		if( in_time == 0 )
		{
			time_text_.gameObject.SetActive( false );
		}
		else
		{
			DateTime date = Seven.fromUnixTime( in_time );
			
			int  month  = date.Month;
			int  day    = date.Day;
			int  hour   = date.Hour;
			int  minute = date.Minute;

			time_text_.gameObject.SetActive( true );
			// Each field is zero-padded to two digits. For example, March 7 at 9:05 shows as 03/07
			// 09:05 inside the brackets.
			time_text_.text = "【 " + month.ToString("D2") + "/" + day.ToString("D2") + " " + hour.ToString("D2") + ":" +  minute.ToString("D2") + "時点 】";
		}
	}

	public void SetSearchLabel( string in_search )
	{
		search_text_.text = in_search;
	}

	public void SetConnect()
	{
		data_list_.DirectRankingConnect();
	}

	void PushSearch()
	{
		GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();

		menu_base_.NextState( "Search" );
	}

	void OnDrag( Vector2 in_move )
	{

	}

	void PushBackKey()
	{
		var arena_system = GameSystem.instance.data_system.arena_system;
		
		// The back key does nothing unless the button state is All or Normal.
		if( GameSystem.instance.button_system.state == ButtonState.All ||
		    GameSystem.instance.button_system.state == ButtonState.Normal )
		{
			arena_system.arena_sound_manager.PlaySECancel();
			menu_base_.NextState( "BackButton" );
		}
	}
}
