/*
 * Popup shown when a gacha cannot be drawn. On spawn it reads the selected lottery and button, and
 * the button's price type chooses the button set, the message, the held-item icon and count, and
 * what the back key does. Type 1 shows the two-button set and backs out through No; every other
 * type shows the single set and backs out through OK. Each button closes the popup with a callback
 * that moves menu_base_ to the OK or Back state. The back handler pushed in OnSpawned is popped in
 * OnDespawned.
 */
using UnityEngine;

/// <summary>
/// ガチャを引けない時に表示
/// </summary>
public class MenuGachaShortageWindow : PopupBase
{
	[Header ("Gacha")]
	private bool is_start;
    /// <summary>
    /// メニューに入る用
    /// </summary>
    [SerializeField] private MenuPrefabBase menu_base_;
	
    [SerializeField] private UILabel title_text_;
    [SerializeField] private UILabel window_text_;

    [SerializeField] private UISprite myitem_icon_;
    [SerializeField] private UILabel myitem_text_;

    /// <summary>
    /// OKボタンセット
    /// </summary>
    [SerializeField] private GameObject single_button_set_obj_;

    [SerializeField] private GameObject double_button_set_obj_;

    private GachaSystem gacha_system_;

    /// <summary>
    /// Chosen in OnSpawned by price type and run by the back button or the back key.
    /// </summary>
    private System.Action back_action_;

    public override void Awake()
    {

        // Cached here because OnSpawned reads select_data through it.
        gacha_system_ = game_system.data_system.gacha_system;

        base.Awake();
    }

    /// <summary>
    /// Until Start has run and set is_start, OnSpawned neither plays the open sound nor calls Open.
    /// </summary>
    public void Start ()
	{
		transform.localScale = new Vector3 (1, 0, 1);
		Open ();
		is_start = true;
	}

    protected override void OnSpawned()
    {
        base.OnSpawned();

        UserParam up = GameSystem.instance.data_system.user_param;
        TextManager text_manager = GameSystem.instance.text_manager;

        int select_button_id = gacha_system_.select_button_id;
        // The price type of the selected button decides the layout below; select_button_id must
        // index button_param_.
        int price_type = gacha_system_.select_data.button_param_[select_button_id].price_type_;

        // Default message, filled with the item name for types 5 and 6. Type 1 replaces it with
        // the gem template, and other types leave it unformatted.
        string window_text = text_manager.GetTextData("gacha_item_shortage").text;
        string sp_name = string.Empty;

        int item_count = 0;

        title_text_.text = gacha_system_.select_data.title_;

        switch (price_type)
        {
            case 1: // jem

                single_button_set_obj_.gameObject.SetActive(false);
                double_button_set_obj_.gameObject.SetActive(true);

                window_text = text_manager.GetTextData("gacha_gem_shortage").text;
                window_text = string.Format(window_text, text_manager.GetTextData("item_name_70100001").text);

                sp_name = "common_item_icon_jem";
                myitem_icon_.spriteName = sp_name;
                
                // The gem count is read through get_item_data, while kizuna below searches
                // item_list by id.
                item_count = up.get_item_data(GachaSystem.ITEM_ID_GEM).item_count;
                myitem_text_.text = string.Empty + item_count;

                GameSystem.instance.button_system.back_key.enabled = true;
                // Enables the back key and pushes this type's handler, which OnDespawned pops.
                GameSystem.instance.button_system.back_key.Push(PushNoButton);

                back_action_ = PushNoButton;


                break;

            case 5: // free_SSR券

                single_button_set_obj_.gameObject.SetActive(true);
                double_button_set_obj_.gameObject.SetActive(false);

                window_text = string.Format(window_text, text_manager.GetTextData("item_name_70501001").text);
                sp_name = "common_icon_ticket_01";
                myitem_icon_.spriteName = sp_name;

                // The ticket count is shown as 0 without reading the inventory.
                item_count = 0;
                myitem_text_.text = string.Empty + item_count;

                GameSystem.instance.button_system.back_key.enabled = true;
                GameSystem.instance.button_system.back_key.Push(PushOKButton);
                back_action_ = PushOKButton;

                break;

            case 6: // kizuna

                single_button_set_obj_.gameObject.SetActive(true);
                double_button_set_obj_.gameObject.SetActive(false);

                window_text = string.Format(window_text, text_manager.GetTextData("item_name_70600001").text);
                sp_name = "common_item_icon_kizuna";
                myitem_icon_.spriteName = sp_name;

                item_count = up.item_list.Find(s_ => s_.id == GachaSystem.ITEM_ID_FRIEND).item_count;
                myitem_text_.text = string.Empty + item_count;

                GameSystem.instance.button_system.back_key.enabled = true;
                GameSystem.instance.button_system.back_key.Push(PushOKButton);
                back_action_ = PushOKButton;
                break;

            default:

                single_button_set_obj_.gameObject.SetActive(true);
                double_button_set_obj_.gameObject.SetActive(false);
                GameSystem.instance.button_system.back_key.enabled = true;
                GameSystem.instance.button_system.back_key.Push(PushOKButton);
                back_action_ = PushOKButton;
                break;
        }

        // Set after the switch so every type, including the default, writes its message.
        window_text_.text = window_text;

		if (is_start) {
		    GameSystem.instance.sound_ctrl.PlaySE("se_co_0006");
		    Open();
		}

    }

    protected override void OnDespawned()
    {
        base.OnDespawned();
        // Undoes the Push made in OnSpawned.
        GameSystem.instance.button_system.back_key.Pop();
    }

    protected override void OnBackKey()
    {
        PushBackButton();
    }

    /// <summary>
    /// 戻るボタンを押す
    /// </summary>
    public void PushBackButton()
    {
        // back_action_ stays null until OnSpawned has run.
        back_action_();
    }

    /// <summary>
    /// OKボタンを押す
    /// </summary>
    public void PushOKButton()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
        Close(OKButtonCallBack);
    }

    /// <summary>
    /// 購入ボタンを押す
    /// </summary>
    public void PushYesButton()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
        // Records Menu_Gacha as the return scene and selects the gem payment shop before closing.
        GameSystem.instance.data_system.menu_system.back_scene_ = "Menu_Gacha";
        GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.Payment_Gem;
        Close(YesButtonCallBack);
    }

    /// <summary>
    /// いいえを押す
    /// </summary>
    public void PushNoButton()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
        Close(NoButtonCallBack);
    }

    /// <summary>
    /// OK and Yes both move menu_base_ to the OK state; only No moves it to Back.
    /// </summary>
    private void OKButtonCallBack()
    {
        menu_base_.NextState("OK");
    }

    private void YesButtonCallBack()
    {
        menu_base_.NextState("OK");
    }
    private void NoButtonCallBack()
    {
        menu_base_.NextState("Back");
    }
}
