/*
 * Popup that tells the player a gacha cannot proceed because costume or weapon storage is full,
 * and offers three ways out. The text is rebuilt on each enable from MenuGachaMain's memoria_full
 * and the selected button's price and item count. Each button plays a sound and closes the popup;
 * the close callback then calls NextState on the owning menu with "Left", "Right" or "Back".
 */
using UnityEngine;

public class MenuGachaItemFullWindow : PopupBase
{
	//変数
	private bool is_start = false;

	//セリアライズ
	[SerializeField]
	private MenuPrefabBase	menu_base_;
	[SerializeField]
	private UILabel window_text_;

	private MenuGachaMain main_;
	
	public override void Awake()
	{
		GameObject gacha_main =	GameObject.Find ("MenuGachaMain");
		main_ = gacha_main.GetComponent<MenuGachaMain> ();	
		
		base.Awake ();
	}
	
	public void Start()
	{		
		// The window starts flattened on the Y axis, and Open runs from that state.
		this.transform.localScale = new Vector3(1f,0f,1f);	
		
		//ウィンドウを開く
		Open();
		is_start = true;
	}
	
	//ガチャ重複ウィンドウ、処理前に呼ばれるのでもともとのスタート処理はここででも動くようにしとく。	
	private void OnEnable()
	{
		// OnEnable runs before Start the first time, so is_start is still false and Start opens
		// the window; later enables play the open sound and reopen here.
		TextManager text_manager = GameSystem.instance.text_manager;
		
		GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;

		string temp_string = string.Empty;
		if (main_.memoria_full == GachaMemoriaFull.Costume_) {
			Debug.Log("Costume window");
			temp_string = text_manager.GetTextData ("gacha_costume_max").text;
		} else if (main_.memoria_full == GachaMemoriaFull.Weapon_) {
			Debug.Log("Weapon window");
			temp_string = text_manager.GetTextData ("gacha_weapon_max").text;
		} else {
			Debug.LogWarning("Invalid Memoria Full ");
		}

		int select_button_id = gacha_system.select_button_id;
		int price = gacha_system.select_data.button_param_ [select_button_id].price_cost_;
		int get_item_num = gacha_system.select_data.button_param_ [select_button_id].get_item_num_;

		// The chosen text gets the price as format argument 0 and the item count as argument 1;
		// when memoria_full matches neither case the text stays empty.
		window_text_.text = string.Format(temp_string, price, get_item_num);

		if (is_start) {
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0006");
			Open ();
		}
	}


	//============================================================
	// ボタン
	//============================================================
	
	//バックキー押したとき
	protected override void OnBackKey()
	{
		// The back key acts just like the back button.
		PushBackButton ();
	}
	
	//パーティ編成ボタン器
	public void PushLeftButton()
	{
		//クローズ後に呼ぶ
		GameSystem.instance.data_system.gacha_system.gacha_sound_manager.PlaySEDecide ();
		Close(LeftButtonCallBack);
	}
	
	public void PushRightButton()
	{
		//クローズ後に呼ぶ
		GameSystem.instance.data_system.gacha_system.gacha_sound_manager.PlaySEDecide ();
		Close(RightButtonCallBack);
	}
	
	public void PushBackButton()
	{
		//クローズ後に呼ぶ
		GameSystem.instance.data_system.gacha_system.gacha_sound_manager.PlaySECancel ();
		Close(BackButtonCallBack);
	}
	
	private void LeftButtonCallBack()
	{
		// Left and right record "Menu_Gacha" as the scene to come back to before changing state;
		// back does not.
		GameSystem.instance.data_system.menu_system.back_scene_ = "Menu_Gacha";
        menu_base_.NextState(  "Left"  );
	}
	
	private void RightButtonCallBack()
	{
		GameSystem.instance.data_system.menu_system.back_scene_ = "Menu_Gacha";
        menu_base_.NextState(  "Right"  );
	}
	
	private void BackButtonCallBack()
	{
		//メニュー呼ぶ
        menu_base_.NextState(  "Back"  );
	}
}
