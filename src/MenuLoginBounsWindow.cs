/*
 * Sets up the login bonus window in Start. It spawns the icon manager from the pool under the
 * window-icon anchor and wires its OK callback, then fills the title and countdown texts from the
 * text manager by login_bonus_id. After applying the window and title colours it turns buttons
 * back to Normal, and is_end turns true after OK so callers can poll it.
 */
using UnityEngine;
using WebClient.Struct;

public class MenuLoginBounsWindow : MonoBehaviour
{
	#region -Prefab
	[SerializeField]
	Transform icon_manager_prefab_ = null;
	#endregion

	#region -Component

	MenuLoginBonusIconManager icon_manager_ = null;
	PoolSystem pool_ = null;
	LoginBonusMain main_ = null;
    bool is_end_ = false;


	[SerializeField]
	UILabel bonus_name_text_ =null;
	[SerializeField]
	UILabel count_name_text_=null;
	[SerializeField]
	UILabel day_num_text_=null;

	[SerializeField]
	LocalizeUILabel[] count_texts_ = null;

	[SerializeField]
	MenuWindowBase menu_window_ = null;

	#endregion

	#region -Function

	void Start()
	{
		pool_ = GameSystem.instance.pool_system;
		main_ = MenuMainBase.current_scene_main as LoginBonusMain;

		
		// The icon manager is only spawned when it is null; InitIcon and the callback are still
		// set up on every Start.
		if( icon_manager_ == null ){
			Transform create_work = pool_.Spawn("Menu", icon_manager_prefab_, Vector3.zero, Quaternion.identity, main_.anchor_list_[ (int)LoginBonusAnchorType.ANCHOR_TYPE_WINDOW_ICON ] );
			// 座標を記録する
			create_work.localPosition = new Vector3(0f, 40f , 0f);
			create_work.localScale = Vector3.one;
			
			icon_manager_ = create_work.GetComponent<MenuLoginBonusIconManager>();
		}
		
		icon_manager_.InitIcon();	
		icon_manager_.push_call_back_ = new System.Action( PushOKButton );

		bonus_name_text_.text = GameSystem.instance.text_manager.GetTextData("login_bonus_name_" + main_.login_bonus_id).text;

		// When no countdown text exists for this bonus, every count label is blanked instead.
		if ( GameSystem.instance.text_manager.GetTextData("login_bonus_count_down_" + main_.login_bonus_id) == null )
		{
			foreach (var t in count_texts_ )
			{
				t.SetText( " " );
			}

		}else{
			count_name_text_.text = GameSystem.instance.text_manager.GetTextData("login_bonus_count_down_" + main_.login_bonus_id).text;
			// Days left are the number of bonus entries minus the current day; for example 7
			// entries on day 3 gives 4.
			var day_count = main_.bonus_info_dictionary.Count - (int)main_.login_bonus_day;
			day_num_text_.text = day_count.ToString();
		}

		menu_window_.SetGradientColor( Color.white, main_.window_color_ );

		//タイトルカラー
		bonus_name_text_.color				= main_.title_color_;
		bonus_name_text_.effectColor		= main_.title_frame_color_;

        // Sets buttons back to Normal; the item popup's close callback is what sets them Off.
        GameSystem.instance.button_system.state = ButtonState.Normal;
	}

	private void PushOKButton() {
        is_end_ = true;
    }

    public bool is_end
    {
        get
        {
            return is_end_;
        }
    }
    #endregion
}
