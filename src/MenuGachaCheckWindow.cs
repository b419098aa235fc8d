/*
 * Shows a confirmation popup for a gacha draw, filling its labels and icons from the gacha
 * system's selected data and button index. Awake caches the gacha system before the base class
 * runs. Start collapses the window vertically, opens it and marks that start has run, so later
 * OnEnable calls replay a sound and reopen. OnEnable chooses icons, the item-name prefix and the
 * owned count by price type. Spawn and despawn push and pop the back-key handler, and OK and back
 * each close the window and then advance the menu state with "OK" or "Back".
 */
using UnityEngine;

/// <summary>
/// ガチャ確認ポップアップ
/// </summary>
public class MenuGachaCheckWindow : PopupBase
{
	// 開始処理が動いたかどうか
	private bool is_start;

	[SerializeField]
	private MenuPrefabBase menu_base_;

	[SerializeField]
	private UILabel title_text_;

	[SerializeField]
	private UILabel window_text_;

	[SerializeField]
	private UISprite myitem_icon_;

	[SerializeField]
	private UILabel myitem_text_;

	[SerializeField]
	private UILabel button_text_;

	[SerializeField]
	private UISprite cost_common_icon_;

	[SerializeField]
	private UISprite cost_menucommon_icon_;

	[SerializeField]
	private UILabel cost_text_;

	// ガチャシステム
	private GachaSystem gacha_system_;

	/// <summary>Awake this instance.</summary>
	public override void Awake()
	{
		// Unity calls OnEnable after Awake, so this cache is ready when OnEnable reads the
		// selected button and data.
		gacha_system_ = game_system.data_system.gacha_system;
		base.Awake();
	}

	/// <summary>Start this instance.</summary>
	public void Start()
	{
		// 展開開始
		transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);

		// ウィンドウを開く
		Open();

		// 開始処理が走った
		is_start = true;
	}

	/// <summary>有効になった時</summary>
	void OnEnable()
	{
		UserParam user_param = GameSystem.instance.data_system.user_param;
		TextManager text_manager = GameSystem.instance.text_manager;
		int index = gacha_system_.select_button_id;
		// The selected button index picks one entry of button_param_, and its price type, cost and
		// item count drive every label below.
		int price_type = gacha_system_.select_data.button_param_[index].price_type_;
		int price = gacha_system_.select_data.button_param_[index].price_cost_;
		int get_num = gacha_system_.select_data.button_param_[index].get_item_num_;
		string check_tex = text_manager.GetTextData("gacha_check").text;
		string icon_sprite = string.Empty;
		int my_item_count = 0;

		// ガチャ名
		title_text_.text = gacha_system_.select_data.title_;

		// Types 1 and 6 show the common cost icon and type 5 the menu-common one. Any other type
		// hides both and leaves the check text and icons unchanged.
		switch (price_type)
		{
			case 1: //石を消費
				cost_common_icon_.gameObject.SetActive(true);
				cost_menucommon_icon_.gameObject.SetActive(false);

				// The item name is put in front of the template, so it reads before the formatted
				// sentence.
				check_tex = text_manager.GetTextData("item_name_70100001").text + check_tex;
				icon_sprite = "common_item_icon_jem";
				cost_common_icon_.spriteName = icon_sprite;
				myitem_icon_.spriteName = icon_sprite;

				my_item_count = user_param.get_item_data(70100003).item_count;
				myitem_text_.text = string.Format("{0}", my_item_count);
				break;
			case 5: //チケット消費
				cost_common_icon_.gameObject.SetActive(false);
				cost_menucommon_icon_.gameObject.SetActive(true);

				check_tex = text_manager.GetTextData("item_name_70501001").text + check_tex;
				icon_sprite = "common_icon_ticket_01";
				cost_menucommon_icon_.spriteName = icon_sprite;
				myitem_icon_.spriteName = icon_sprite;

				my_item_count = 0;
				myitem_text_.text = string.Format("{0}", my_item_count);
				break;
			case 6: //絆ティア消費
				cost_common_icon_.gameObject.SetActive(true);
				cost_menucommon_icon_.gameObject.SetActive(false);

				check_tex = text_manager.GetTextData("item_name_70600001").text + check_tex;
				icon_sprite = "common_item_icon_kizuna";
				cost_common_icon_.spriteName = icon_sprite;
				myitem_icon_.spriteName = icon_sprite;
				my_item_count = user_param.item_list.Find((s_) => { return (s_.id == 70600001); }).item_count;
				myitem_text_.text = string.Format("{0}", my_item_count);
				break;
			default:
				cost_common_icon_.gameObject.SetActive(false);
				cost_menucommon_icon_.gameObject.SetActive(false);
				break;
		}

		// Argument 0 is the price and argument 1 the draw count, so with a price of 300 and 10
		// draws, {0} becomes 300 and {1} becomes 10.
		window_text_.text = string.Format(check_tex, price, get_num);
		cost_text_.text = price.ToString();

		// ボタン
		string button_tex = string.Empty;

		// A single draw uses a fixed label. Any other count is formatted into the "gacha_gacha_n"
		// template, so 10 fills {0} with 10.
		if (get_num == 1)
		{
			button_tex = GameSystem.instance.text_manager.GetTextData("gacha_gacha_1").text;
		}
		else
		{
			button_tex = GameSystem.instance.text_manager.GetTextData("gacha_gacha_n").text;
			button_tex = string.Format(button_tex, get_num);
		}
		button_text_.text = button_tex;
		// On the first enable, OnEnable runs before Start while is_start is still false, so Start
		// does the opening. Later re-enables play the open sound and reopen here.
		if (is_start == true)
		{
			GameSystem.instance.sound_ctrl.PlaySE("se_co_0006", false);
			// ウィンドウを開く
			Open();
		}
	}

	/// <summary>プールから生成された時</summary>
	protected override void OnSpawned()
	{
		base.OnSpawned();

		// The handler pushed here is popped in OnDespawned, so each spawn and despawn must stay
		// paired.
		GameSystem.instance.button_system.back_key.enabled = true;
		//戻るキーのチェック機能を追加
		GameSystem.instance.button_system.back_key.Push(PushBackButton);
	}

	/// <summary>プールに戻される時</summary>
	protected override void OnDespawned()
	{
		base.OnDespawned();
		//戻るキーのチェック機能を削除
		GameSystem.instance.button_system.back_key.Pop();
	}

	/// <summary>バックキー押下</summary>
	protected override void OnBackKey()
	{
		// 閉じるボタン
		PushBackButton();
	}

	/// <summary>OK押下</summary>
	public void PushOKButton()
	{
		// 決定SE
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0002", false);
		// ウィンドウを閉じる
		Close(OKButtonCallBack);
	}
	/// <summary>BACK押下</summary>
	public void PushBackButton()
	{
		// キャンセルSE
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);
		// ウィンドウを閉じる
		Close(BackButtonCallBack);
	}
	
	
	/// <summary>OK後のコールバック</summary>
	private void OKButtonCallBack()
	{
		// This is the close callback that PushOKButton passes to Close.
		menu_base_.NextState("OK");
	}

	/// <summary>BACK後のコールバック</summary>
	private void BackButtonCallBack()
	{
		// This is the callback that PushBackButton passes to Close.
		menu_base_.NextState("Back");	
	}

}
