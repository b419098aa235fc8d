/*
 * Runs the purchase confirmation popup. SetProductData fills the title, flavor, confirmation, icon
 * and expansion labels from one ShopItemData. The OK and back buttons close the popup through
 * Close with BuyItem or BuyCancel. The owner then calls BuySuccess or BuyFailure to finish and
 * despawn it. SetShopKind should come before SetProductData, because SetVer reads the stored shop
 * id. The icon fields persist across pool spawns, and OnDespawned parks the icon back under this
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopCheckWindow : PopupBase{
	/// <summary>
	/// Invoked with item_data both by BuyItem and by BuyNextWindow, without a null check, so it
	/// must be assigned before either runs.
	/// </summary>
	public System.Action<WebClient.Struct.ShopItemData> call_back_;
	/// <summary>
	/// Invoked unguarded by BuyCancel, so it must be set before the back key is used.
	/// </summary>
	public System.Action cancel_call_back_;

	[SerializeField] Transform menu_window_base_prefab_ = null;
	[SerializeField] UILabel price_label_ = null;
	[SerializeField] UILabel flavor_label_ = null;
	[SerializeField] UILabel confirmation_label_ = null;
	[SerializeField] Transform icon_parent_ = null;
	[SerializeField] Transform icon_prefab_ = null;
	[SerializeField] List<GameObject> ver_prefab_list_ = null;
	[SerializeField] GameObject banner_ = null;
	[SerializeField] GameObject gem_icon_obj_ = null;
	[SerializeField] UISprite gem_sprite_ = null;
	[SerializeField] GameObject extention_object_ = null;
	[SerializeField] ExternalizedUILabel extention_before_ = null;
	[SerializeField] ExternalizedUILabel extention_after_ = null;
	[SerializeField] LocalizeUILabel extention_label_ = null;
	[SerializeField]
	Vector3 window_size_ = new Vector3(850.0f, 610.0f);

	/// <summary>
	/// Raw shop id from SetShopKind; SetVer compares it with Payment_Package.Value to decide
	/// whether to show the banner.
	/// </summary>
	int manage_shop_id_;
	WebClient.Struct.ShopItemData item_data = new WebClient.Struct.ShopItemData ();
	Transform icon_trans_;
	MenuCommonIcon icon_;

	#region Unity event function
	/// <summary>
	/// Spawns the window frame from the "Shop" pool under this popup, centred and at unit scale,
	/// and then sizes it.
	/// </summary>
	void Start () {
		var pool_system = GameSystem.instance.pool_system;
		var tr = pool_system.Spawn ("Shop", menu_window_base_prefab_,
		                               Vector3.zero, Quaternion.identity,
		                               this.transform);
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;
		tr.GetComponent<MenuWindowBase> ().SetSize((int)window_size_.x, (int)window_size_.y);

	}
	#endregion

	protected override void OnSpawned() {
		base.Open();
	}

	/// <summary>
	/// Clears the pooled icon to id 0, moves it back under this window's own transform and hides
	/// it; the icon_ and icon_trans_ references are kept.
	/// </summary>
	protected override void OnDespawned() {
		if (icon_trans_ != null) {
			icon_.SetIcon(0, false);
			icon_trans_.SetParent(this.transform);
			icon_trans_.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The back key behaves like a cancel: after Close, BuyCancel runs the cancel callback and
	/// despawns the popup.
	/// </summary>
	protected override void OnBackKey() {
		base.OnBackKey();
		Close(BuyCancel);
	}

	public void SetShopKind(int manage_shop_id) {
		manage_shop_id_ = manage_shop_id;
	}

	/// <summary>
	/// Title and flavor take one of three paths. If there is a first-purchase bonus, the title
	/// shows the sum, e.g. count 100 + bonus 10 + first bonus 50 = 160. A plain gem item shows
	/// count plus bonus. Any other item uses its Seven name and flavor.
	/// </summary>
	public void SetProductData(WebClient.Struct.ShopItemData data) {
		GameSystem game_system = GameSystem.instance;
		TextManager text_manager = GameSystem.instance.text_manager;

		string tip_text = string.Empty;

		item_data = data;

		//Price_Label,Flavor_LabelにはShopCheckWindow(青)の値段、説明文を入れる
		string flavor_input_text = string.Empty;
		if(item_data.bonus_item_data.first_bonus_item.num != 0) {
			flavor_input_text = GameSystem.instance.text_manager.GetTextData ("gem_title_text").text;
			price_label_.text = string.Format(flavor_input_text, item_data.count[0] + item_data.bonus_item_data.bonus_item.num + item_data.bonus_item_data.first_bonus_item.num);
			// Only the item id the code treats as gems gets the three-part gem flavor; other items
			// with a first bonus fall back to their Seven flavor.
			if(item_data.item_id[0] == 70100002) {
				flavor_input_text = GameSystem.instance.text_manager.GetTextData ("gem_first_flavor").text;
				flavor_label_.text = string.Format(flavor_input_text, item_data.count[0], item_data.bonus_item_data.bonus_item.num, item_data.bonus_item_data.first_bonus_item.num);
			} else {
				flavor_input_text = Seven.GetFlavor(item_data.item_id[0]);
				flavor_label_.text = flavor_input_text;
			}
		} else if(item_data.item_id[0] == 70100002) {
			flavor_input_text = GameSystem.instance.text_manager.GetTextData ("gem_title_text").text;
			price_label_.text = string.Format(flavor_input_text, item_data.count[0] + item_data.bonus_item_data.bonus_item.num);
			flavor_input_text = GameSystem.instance.text_manager.GetTextData ("gem_flavor").text;
			flavor_label_.text = string.Format(flavor_input_text, item_data.count[0], item_data.bonus_item_data.bonus_item.num);
		} else {
			price_label_.text = Seven.GetName (item_data.item_id [0]);
			flavor_input_text = Seven.GetFlavor(item_data.item_id[0]);
			flavor_label_.text = flavor_input_text;
		}

		//確認文章
		if(ManageShopIDs.Payment_Gem.Equals(data.manage_shop_id) || ManageShopIDs.Payment_Package.Equals(data.manage_shop_id)) {
			tip_text = text_manager.GetTextData ("shop", "check_accounting_buy").text;
			confirmation_label_.text = string.Format (tip_text, data.pay_count);
		} else {
			tip_text = text_manager.GetTextData ("shop", "check_normal_buy").text;

			string cost_item_name = Seven.GetName(data.pay_item_id);
			confirmation_label_.text = string.Format (tip_text, cost_item_name, data.pay_count);
		}

		//前提バージョン
		SetVer ();
		
		//アイコンSet(ジェムだった場合画像Setを変更する)
		if(data.item_id[0] == 70100002 && data.item_id.Count == 1) {
			string icon_name = string.Empty;
			if(icon_ != null) {
				icon_.gameObject.SetActive(false);
			}
			
			gem_icon_obj_.SetActive(true);

			// The cast throws if the current scene main is not a ShopMain; GetGemIconName picks
			// the sprite from the gem count.
			ShopMain shop_scene = (ShopMain)MenuMainBase.current_scene_main;
			icon_name = shop_scene.GetGemIconName(data.count[0]);

			UISpriteData gem_sprite_data = gem_sprite_.atlas.GetSprite(icon_name);
			// The widget is only shrunk to the sprite's size, never enlarged; a sprite taller than
			// the widget keeps the widget's current size.
			if(gem_sprite_.height > gem_sprite_data.height){
				gem_sprite_.width = gem_sprite_data.width;
				gem_sprite_.height = gem_sprite_data.height;
			}
			
			gem_sprite_.spriteName = icon_name;
		} else {
			gem_icon_obj_.SetActive(false);
			SetIcon(data.item_id[0]);
		}

		// Warehouse expansion items show capacity before and after the purchase, e.g. max_weapon
		// 200 with count 10 shows 200 → 210.
		if(data.item_id[0] == 71603001) {
			int weapon_max = game_system.data_system.user_param.max_weapon;
			SetExtention(true, weapon_max, weapon_max + data.count[0], "weapon_warehouse ");
		} else if(data.item_id[0] == 71604001) {
			int costume_max = game_system.data_system.user_param.max_costume;
			SetExtention(true, costume_max, costume_max + data.count[0], "costume_warehouse ");
		} else {
			SetExtention(false);
		}

	}

	/// <summary>
	/// When it is deactivated, the before, after and key labels keep whatever values they were last
	/// given.
	/// </summary>
	public void SetExtention(bool active, int before=0, int after=0, string key="") {
		if(active){
			extention_object_.SetActive(active);
			extention_before_.text = before.ToString();
			extention_after_.text = after.ToString();
			extention_label_.Key = key;
		} else {
			extention_object_.SetActive(active);
		}
	}
	
	/// <summary>
	/// Each call spawns a new icon from the "Shop" pool under icon_parent_ and repoints icon_trans_
	/// and icon_ at it.
	/// </summary>
	void SetIcon(int id) {

		icon_trans_ = GameSystem.instance.pool_system.Spawn("Shop", icon_prefab_, Vector3.zero, Quaternion.identity, icon_parent_);
		icon_trans_.localPosition = Vector3.zero;
		icon_trans_.localScale = Vector3.one;

		icon_ = icon_trans_.GetComponent<MenuCommonIcon>();
		icon_.SetIcon(id, false);
	}

	/// <summary>
	/// Hides every version object and then shows only the first, so the list must hold at least one
	/// entry. The banner is only switched on here, never off.
	/// </summary>
	void SetVer() {
		
		foreach(var prefab in ver_prefab_list_) {
			prefab.SetActive(false);
		}

		ver_prefab_list_[0].SetActive(true);
		if(manage_shop_id_ == ManageShopIDs.Payment_Package.Value) {
			banner_.SetActive(true);
		}

	}

	/// <summary>
	/// Notifies the owner first, then returns the popup to the "Shop" pool.
	/// </summary>
	void BuyCancel() {
		cancel_call_back_();
		GameSystem.instance.pool_system.Despawn ("Shop", this.transform);
	}

	/// <summary>
	/// Despawns without invoking either callback.
	/// </summary>
	public IEnumerator BuyFailure() {
		GameSystem.instance.pool_system.Despawn ("Shop", this.transform);
		yield return null;
	}

	void BuyItem() {
		call_back_ (item_data);
	}

	public void BuySuccess() {
		StartCoroutine (BuyNextWindow ());
	}

	/// <summary>
	/// Hands item_data to call_back_ a second time, then sets the buttons to Popup state before
	/// despawning.
	/// </summary>
	IEnumerator BuyNextWindow() {
		call_back_ (item_data);
		GameSystem.instance.button_system.state = ButtonState.Popup;
		GameSystem.instance.pool_system.Despawn ("Shop", this.transform);
		yield return null;
	}

	/// <summary>
	/// After Close, BuyItem passes the product on; the popup stays spawned until BuySuccess or
	/// BuyFailure is called.
	/// </summary>
	void PushOKButton() {
		Close(BuyItem);
	}

	/// <summary>
	/// This handler and the two below only play a sound effect.
	/// </summary>
	void PushCompositionButton() {
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0002", false);
	}

	void PushBanner() {
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0002", false);
	}

	void PushExtensionButton() {
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0002", false);
	}
	
}
