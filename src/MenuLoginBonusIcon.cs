/*
 * Fills one day's slot in the login-bonus list with the item icon, day label, count and name.
 * CreateIcon must run before SetIcon, which uses the spawned common icon. It also reads the
 * current day from LoginBonusMain to show the clear stamp on past days and a pooled effect on
 * today.
 */
using UnityEngine;
using WebClient;
using WebClient.Struct;

public class MenuLoginBonusIcon : MonoBehaviour {
	[SerializeField]
	private Transform common_icon_prefab_;
	[SerializeField]
	private Transform effect_prefab_;

	[SerializeField]
	private UILabel day_text_;
	[SerializeField]
	private Color day_text_color;
	[SerializeField]
	private Color main_day_text_color;
	[SerializeField]
	private UILabel num_text_;
	[SerializeField]
	private GameObject main_image_;
	[SerializeField]
	private UILabel item_name_;

	[SerializeField]
	private GameObject clear_stamp_;

	private Transform icon_effect_;

	private MenuCommonIcon common_icon_;

	public void CreateIcon()
	{
		// Spawns the common icon only once, so repeated calls reuse it.
		if ( common_icon_ == null ) {

			Transform obj = null;

			obj = GameSystem.instance.pool_system.Spawn("Menu", common_icon_prefab_, Vector3.zero, Quaternion.identity, transform);
			obj.localScale = Vector3.one;
			obj.localPosition = Vector3.zero;
			common_icon_ = obj.GetComponent<MenuCommonIcon>();
		}
	}

	public void SetIcon( LoginBonusItemInfo item, bool clear_stamp = true )
	{
		common_icon_.SetIcon( item.item_id, false );

		day_text_.text = item.day.ToString() + "日目";
		num_text_.text = item.item_cnt.ToString();
		item_name_.text = Seven.GetName( item.item_id );

		LoginBonusMain main_ = MenuMainBase.current_scene_main as LoginBonusMain;

		// A main_flag of 1 shows the highlight image and the main day text colour.
		if ( item.main_flag == 1 ) {

			main_image_.SetActive( true );
			day_text_.color = main_day_text_color;

		}else {
			main_image_.SetActive( false );
			day_text_.color = day_text_color;
		}

		if ( clear_stamp ) {
			// Stamps only days before the current one, e.g. on day 5, days 1 to 4.
			clear_stamp_.SetActive( item.day < main_.login_bonus_day );
		}else {
			clear_stamp_.SetActive( false );
		}

		if ( item.day == main_.login_bonus_day ) {

			// The effect is spawned lazily, once, and then only toggled on or off for later days.
			if ( icon_effect_ == null ) {
				icon_effect_ = GameSystem.instance.pool_system.Spawn("Menu", effect_prefab_, Vector3.zero, Quaternion.identity, transform);
				icon_effect_.localScale = Vector3.one;
				icon_effect_.localPosition = Vector3.zero;
				Utility.SetLayerAll( icon_effect_, LayerMask.NameToLayer( "UIMain" ) );
			}

			icon_effect_.gameObject.SetActive( true );
		}else {
			if ( icon_effect_ != null ) {
				icon_effect_.gameObject.SetActive( false );
			}
		}
	}
}
