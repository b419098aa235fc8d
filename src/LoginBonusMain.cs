/*
 * Holds the login-bonus data for the scene: LoginBonusStateCtrl's connect state fills the id, day,
 * colours and per-day items, and the icon and popup code read them through current_scene_main.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// LoginBonus部品一時使い回しクラス
/// </summary>
public class LoginBonusMain : MenuMainBase
{
	protected WebClient.Struct.LoginBonusInfo login_bonus_info_;

	public WebClient.Struct.LoginBonusPickupData pick_up_;
	public int login_bonus_id = 0;
	public int login_bonus_day = 0;
	public Dictionary<int, WebClient.Struct.LoginBonusItemInfo> bonus_info_dictionary = new Dictionary<int, WebClient.Struct.LoginBonusItemInfo>();

	public WebClient.Struct.LoginBonusItemInfo tomorrow_item_info_;

	public Color window_color_;
	public Color title_color_;
	public Color title_frame_color_;

	public List<Transform> anchor_list_ = new List<Transform>();
	public List<Transform> back_anchor_list_ = new List<Transform>();

	public HomeLoginBonusADVControl adv_ctrl_;
	public LoginBonusStateCtrl state_ctrk_;

    public AdventureCtrl adventure_ctrl_
    {
        get
        {
            return adv_ctrl_.adventure_ctrl_;
        }
    }

    //初期化
    protected override void Start()
	{
		// Creates the "Adventure" pool tag, which LoginBonusEndState later despawns.
		GameSystem.instance.pool_system.CreateTag("Adventure");
		
		InitializeBackKey();
	}
	
	public void PlayADV()
	{
		// Runs the character and adventure setup as a coroutine on this object.
		StartCoroutine( adv_ctrl_.LoadAssetBundle() );
	}

	public WebClient.Struct.LoginBonusItemInfo GetTodayLoginBounsItem()
	{
		// Keyed by day number; the Dictionary indexer throws KeyNotFoundException if the current
		// day has no entry.
		return bonus_info_dictionary[login_bonus_day];
	}
}
