/*
 * Plain data holders for the gacha menu: one MenuGachaData per gacha with its banners, time
 * window, pickup entries, draw buttons and lineup, plus a record for a received item.
 * MenuGachaLineupWindow picks the MenuGachaData whose lottery_id_ equals the selected lineup id
 * and lays out lineup_ by rare_ and type_. MenuGachaMain reads the price fields of the button at
 * the selected button index.
 */
using System.Collections.Generic;
using WebCommonStruct = WebClient.Struct;
using EntityGacha = WebClient.API.gatsha.getListResponse;
using UnityEngine;

public class MenuGachaData {
	public int id_;
	public int lottery_id_;
	public GachaCategory category_;
	public int step_rank = 0 ;
	public string banner_b_url_ = string.Empty;
	public string banner_s_url_ = string.Empty;
	public int start_time;
	public int end_time;
	public string title_ = string.Empty;
	public string help_ = string.Empty;

	public List<MenuGachaPickupParam> pickup_param_ = new List<MenuGachaPickupParam>();
	/// <summary>
	/// MenuGachaMain indexes this list with the gacha system's selected button id, so that id must
	/// be a valid index here before any price check runs.
	/// </summary>
	public List<MenuGachaButtonParam> button_param_ = new List<MenuGachaButtonParam>();
	public List<MenuGachaLineupData>  lineup_        = new List<MenuGachaLineupData>();
}

public class MenuGachaPickupParam {
	public int    model_x_;
	public int    model_y_;
	public int    id_;
	public string bg_filename_ = string.Empty;
	public int    type_ ;
	public int    attr_;
	public int    rare_ = 5;
	public string name_ = string.Empty;
	public string character_name_ = string.Empty;
	
	public int hp_;
	public int atk_;
	public int def_;

	public string sub1_ = string.Empty;
	public string sub2_ = string.Empty;

	public int skill1_id_;
	public int skill2_id_;
	public int passive1_id_;
	public int passive2_id_;

	public string passive1_ = string.Empty;
	public string passive2_ = string.Empty;
}

public class MenuGachaButtonParam {
	public int    index_;
	public string button_text_ = string.Empty;
	public int    price_id_;
	public int    price_type_;
	public int    price_cost_;
	public int    get_item_num_;
	public string event_text_ = string.Empty;
	public bool   price_down_ ;
	public string step_help_  = string.Empty;
}

/// <summary>
/// One lineup entry. The lineup window places it only if type_ equals the Costume or Weapon
/// category and rare_ is between 1 and 5. An entry of a listed rarity with any other type only logs
/// a warning.
/// </summary>
public class MenuGachaLineupData {
	public int    index ;
	public int    id_ ;
	public int    type_ = 5;
	public int    attr_;
	public int    rare_ = 5;
	public string name_ = string.Empty;
	public string character_name_ = string.Empty;

	public int hp_;
	public int atk_;
	public int def_;
}


public class GetGachaItemData
{
	public WebCommonStruct.EquipData equip_data_ = new WebCommonStruct.EquipData();
	public int   	     item_kind ;
	public bool          new_get ;
	public bool   		 still;
	public int			 still_id;
	public UITexture 	 still_texture_;
	public Transform	 still_tf_;
}
