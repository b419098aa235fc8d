/*
 * Drives the shop scene. Start turns buttons off, fades in the menu BGM and, after half a second,
 * opens the Full shop on GemToItem. Once data arrives, StartFadeIn hides the gem status bar
 * button, waits for loading tips and the screen fade, and then enables all buttons. EndCallBack
 * resets the selected shop to GemToItem, clears the back scene and empties the "Shop" and "Menu"
 * pools.
 */
using UnityEngine;
using System.Collections;

public class ShopMain : MenuMainBase {

	#region Exposed to inspector fields
	[SerializeField] ShopInitializer shop_initializer_ = null;
	#endregion

	#region private method

	#region UnityEvent function
	protected override void Awake() {
		base.Awake();
	}
	#endregion

	protected override void EndCallBack() {
		var game_system = GameSystem.instance;
		base.EndCallBack();
		game_system.data_system.menu_system.select_shop_manage_id_ = ManageShopIDs.GemToItem;
		game_system.data_system.menu_system.back_scene_ = string.Empty;
		game_system.pool_system.DespawnAll ("Shop");
		game_system.pool_system.DespawnAll ("Menu");
	}

	protected override void Start() {
		base.Start();
		var game_system = GameSystem.instance;
		game_system.button_system.state = ButtonState.Off;
		//sound start
		game_system.sound_ctrl.FadeBGMIn ("bgm", "bgm/", "bgm_menu_0001", true, 15f);
		StartCoroutine (SetShop());
	}

	IEnumerator SetShop () {
		yield return new WaitForSeconds(0.5f);
		// The callbacks can be assigned after OpenShop because ShopInitializer reads them only
		// when they are invoked.
		shop_initializer_.OpenShop(ShopKind.Full, ManageShopIDs.GemToItem.Value);
		shop_initializer_.fade_call_back_ = StartFadeIn;
		shop_initializer_.call_back_ = EndBuy;
	}
	#endregion

	#region Public method
	/// <summary>
	/// Maps the gem count to a sprite by upper bounds: 100 → jem_03, 300 → jem_07, 500 → jem_06.
	/// </summary>
	public string GetGemIconName(int item_count) {
		
		string icon_name = string.Empty;
		if (item_count <= 10) {
			icon_name = "shop_icon_jem_01";
		} else if (item_count <= 50) {
			icon_name = "shop_icon_jem_02";
		} else if (item_count <= 150) {
			icon_name = "shop_icon_jem_03";
		} else if (item_count <= 280) {
			icon_name = "shop_icon_jem_04";
		} else if (item_count <= 380) {
			icon_name = "shop_icon_jem_07";
		} else if (item_count <= 480) {
			icon_name = "shop_icon_jem_05";
		} else {
			icon_name = "shop_icon_jem_06";
		}
		return icon_name;
	}

	public void EndBuy() {
		GameSystem.instance.button_system.state = ButtonState.All;
	}

	public void StartFadeIn() {
		StartCoroutine(FadeIn());
	}
	#endregion

	IEnumerator FadeIn() {
		var game_system = GameSystem.instance;
		var gem_obj	= GameObject.Find("Jem");
		// The status bar button is hidden only inside the "Menu_Shop" scene; otherwise a warning
		// is logged.
		if(gem_obj != null && game_system.scene_ctrl.current_scene.name_ == "Menu_Shop"){
			var status_bar = gem_obj.GetComponent<MenuStatusBar>();
			if(status_bar != null) {
				status_bar.SetButtonVisible(false);
			} else {
				Debug.LogWarning("MenuStatusBar not found");
			}
		} else {
			Debug.LogWarning("Jem not found");
		}

		// Stops any loading tips and waits for them to end before the screen fade starts.
		if( game_system.loading_tips_ctrl.is_play){
			game_system.loading_tips_ctrl.stop();
			while(true){
				if(game_system.loading_tips_ctrl.is_end){break;}
				yield return null;
			}	
		}
		
		// A fade already running is not restarted or waited on.
		if(!game_system.fade.is_fade){
			game_system.fade.fade_in(0);
			while(true){
				if(game_system.fade.is_end){break;}
				yield return null;
			}
		}

		game_system.button_system.state = ButtonState.All;
		yield return null;
	}
}
