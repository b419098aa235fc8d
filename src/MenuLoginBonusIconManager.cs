/*
 * Pages the daily login-bonus icons seven at a time. InitIcon spawns one icon per parent slot,
 * sets up the tabs and partitions from the number of bonus days, and opens the page holding the
 * current day. Tab taps call SetPage, which reloads every slot from the shared LoginBonusMain
 * dictionary.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using WebClient;
using WebClient.Struct;

public class MenuLoginBonusIconManager : MonoBehaviour {

	// OK Button push
	public Action push_call_back_;
	
	private LoginBonusMain main_;

	[SerializeField]
	private Transform icon_prefab_;

	private int page_icon_num_ = 7;
	[SerializeField]
	private List< Transform > parent_list_ = new List< Transform >();
	private List< MenuLoginBonusIcon > icon_list_ = new List< MenuLoginBonusIcon >();

	[SerializeField]
	private List< MenuLoginBounsTabController > tab_list_ = new List< MenuLoginBounsTabController >();
	[SerializeField]
	private List< UISprite > tab_partition_list_ = new List< UISprite >();

	[SerializeField]
	private string end_sprite_name_ = string.Empty;
	[SerializeField]
	private string end_active_sprite_name_ = string.Empty;

    /// <summary>
    /// アイコン初期化
    /// </summary>
	public void InitIcon()
	{
		main_ = ( LoginBonusMain )MenuMainBase.current_scene_main;
		// アイコンを生成
		foreach ( Transform parent in parent_list_ ) {
			Transform icon_tr = GameSystem.instance.pool_system.Spawn("Menu", icon_prefab_, Vector3.zero, Quaternion.identity, parent);
			icon_tr.localPosition = Vector3.zero;
			icon_tr.localScale = Vector3.one;
			MenuLoginBonusIcon icon = icon_tr.GetComponent<MenuLoginBonusIcon>();
			icon.CreateIcon();
			icon_list_.Add( icon );
		}

		int i = 0;
		// tab_num ends as the index of the last tab, or -1 when everything fits on one page; e.g.
		// 14 days gives 1, 10 days gives 1, and 7 or 3 days gives -1.
		int tab_num = ( main_.bonus_info_dictionary.Count / page_icon_num_ ) - 1;
		if ( tab_num >= 0 &&  main_.bonus_info_dictionary.Count % page_icon_num_ != 0 ) {
			tab_num += 1;
		}
		if ( tab_num == 0 ) {
			tab_num = -1;
		}
		foreach ( MenuLoginBounsTabController tab in tab_list_ ) {
			tab.callback_tap = PushTab;
			tab.tab_index_ = i;
			// The last tab gets the end sprites, and tabs after it are hidden; with -1, all tabs
			// are hidden.
			if ( tab_num == i ) {
				tab.gameObject.SetActive( true );
				tab.SetSpriteName( end_sprite_name_, end_active_sprite_name_ );
			}else if ( tab_num < i ) {
				tab.gameObject.SetActive( false );
			}
			i++;
		}

		i = 0;
		foreach ( UISprite partition in tab_partition_list_ ) {
			// A partition shows only between visible tabs, i.e. at indexes below tab_num.
			if ( i < tab_num ) {
				partition.enabled = true;
			}else {
				partition.enabled = false;
			}
			i++;
		}

		// Day 9 with seven per page gives page (9-1)/7 = 1.
		int page = ( main_.login_bonus_day - 1 ) / page_icon_num_;
		Debug.Log( "InitIcon( " + page + " )" );
		SetPage( page );
	}

	// タブ押下
    public void PushTab(int num)
	{
		SetPage( num );
	}

	private void PushOKButton()
	{
		if ( push_call_back_ != null ) {
			push_call_back_();
		}
	}

	public void SetPage( int in_page )
	{
		int icon_num = in_page * page_icon_num_;
		int slot_num = 0;
		// Page 1 covers indexes 7 to 13, loaded from dictionary keys 8 to 14; days must therefore
		// be numbered from 1 with no gaps, and there must be at least seven parent slots.
		for ( int i = icon_num; i < icon_num + page_icon_num_; i++ ) {
			if ( main_.bonus_info_dictionary.Count > i ) {
				parent_list_[ slot_num ].gameObject.SetActive( true );
				icon_list_[ slot_num ].gameObject.SetActive( true );
				icon_list_[ slot_num ].SetIcon( main_.bonus_info_dictionary[ i + 1 ] );
			}else {
				// Slots past the last day are hidden through their parent.
				parent_list_[ slot_num ].gameObject.SetActive( false );
			}
			slot_num++;
		}

		foreach ( MenuLoginBounsTabController tab in tab_list_ ) {
			// Highlights only the tab whose index matches the page shown.
			tab.SetTabActive( tab.tab_index_ == in_page );
		}
	}
}
