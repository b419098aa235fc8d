/*
 * Main controller of the gacha menu scene. Start plays the gacha BGM, loads menu sounds, creates
 * the "Gacha" pool tag and fades in. It also stops the loading overlays and spawns a hidden result
 * background and a debug object before calling the base Start. Other gacha states reach it through
 * GameObject.Find("MenuGachaMain") to check whether the selected draw can be paid for, to toggle
 * the loading animation and to open costume or weapon detail windows. On end it empties the
 * "Gacha" and "Menu" pools; on destroy it clears the selected gacha and unloads both sound groups.
 */
using UnityEngine;

public class MenuGachaMain : MenuMainBase {

	/// <summary>
	/// IsPlayGacha returns only Ok_, GemShortage_ or FriendShortage_, and MenuGachaLotteryCheck
	/// maps each value to a state name.
	/// </summary>
	public enum IsPlayGachaResult
	{
		Ok_ = 0,
		GemShortage_ = 1,
		FriendShortage_ = 2,
		CostumeFull_ = 3,
		WeaponFull_ = 4,
	}

	////////////////////////////////////
	//		インスペクター公開メンバ	  //
	////////////////////////////////////

	[Header("Gacha")]
	public MenuFade menu_fade;
	public MenuFade menu_fade_fill;

	public GameObject back_obj;

	[SerializeField]
	private Transform back_tf_;
	
	[SerializeField]
	private Transform gacha_result_prefab_;
	private Transform gacha_result_bg_tr_; //結果画面の背景
 
	[SerializeField]
	public Transform camera3d_tf_; //ガチャのカプセルのカメラ位置

	[SerializeField]
	public Transform[] capsule3d_tf_; //ガチャのカプセル

	[SerializeField]
	private Camera camera_ui_ = null; //UIの描画のカメラ

	public Camera camera_ui 
	{
		get { return camera_ui_; }
		set { camera_ui_ = value; }
	}

	////////////////////////////////////
	//		内部メンバ					  //
	////////////////////////////////////
	public int 	 select_gacha_schedule;
	public int 	 select_gacha_number;			//クエストレイド系だけにつける
	public GachaMemoriaFull memoria_full ;

	public Transform lineup_window;

	private GachaSystem gacha_system;

	[SerializeField]
	private Transform costume_detail_prefab_;
	[SerializeField]
	private Transform weapon_detail_prefab_;
	private Transform detail_window_ = null;

	private Transform debug_tf_;
	[SerializeField]
	private Transform debug_prefab_;
 

	///////////////////////////////////
	// Start
	protected override void Start()
	{
		GameSystem game_system = GameSystem.instance;

		//フェードイン
		game_system.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_gacha_0001", true , 15);
		LoadSe();

		// The tag must exist before EndCallBack empties it with DespawnAll("Gacha").
		game_system.pool_system.CreateTag("Gacha");

		Fade fade = game_system.fade;	
		if( fade.is_fade == false ){
			fade.fade_in();
		}

		//ローディングのチップ薄くする
		LoadingTipsCtrl tips_ctrl = game_system.loading_tips_ctrl;
		if( tips_ctrl.is_play ){
			tips_ctrl.stop();
		}
		//ローディングメンバーも薄くする
		LoadingMemberCtrl member_ctrl = game_system.loading_member_ctrl;
		if (member_ctrl.is_play)
		{
			member_ctrl.is_stop = true ;
		}

		gacha_system = game_system.data_system.gacha_system ;

		gacha_result_bg_tr_ = game_system.pool_system.Spawn("Menu", gacha_result_prefab_, Vector3.zero, Quaternion.identity , back_tf_);
		gacha_result_bg_tr_.localScale = Vector3.one;
		gacha_result_bg_tr_.localPosition = Vector3.zero;
		SetResultBgActive( false );

		debug_tf_ = game_system.pool_system.Spawn("Menu", debug_prefab_, Vector3.zero, Quaternion.identity , transform);
		debug_tf_.localPosition = Vector3.zero;
		debug_tf_.localScale    = Vector3.one ;

		// Called last, after the result background and debug object exist.
		base.Start();
	}

	///////////////////////////////////
	// 音をロード
	private void LoadSe(){
		GameSystem.instance.sound_ctrl.SoundDataLoadList("se/","sound_menu" );
	}

	private void ReleaseSe(){
		GameSystem.instance.sound_ctrl.SoundDataClear( "sound_menu" );
		GameSystem.instance.sound_ctrl.SoundDataClear( "sound_gacha" );
	}

	protected override void EndCallBack()
	{
		base.EndCallBack();
		GameSystem.instance.pool_system.DespawnAll("Gacha");
		GameSystem.instance.pool_system.DespawnAll("Menu");
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		gacha_system.select_data = null;

		Debug.Log("MenuGachaMain OnDestroy");
		ReleaseSe();
	}

	/// <summary>
	/// Pairs with StopLoadingAnim. This turns buttons off and, when fade is true, fades the menu
	/// out; the other fades back in and turns buttons back on.
	/// </summary>
	public void PlayLoadingAnim( bool fade = true )
	{
		if( fade ){
			menu_fade.fade_out() ;
		}
		GameSystem.instance.loading.play();

		GameSystem.instance.button_system.state = ButtonState.Off ;
	}

	public void StopLoadingAnim( bool fade = true )
	{
		if( fade ) {
			menu_fade.fade_in();
		}
		GameSystem.instance.loading.end();

		GameSystem.instance.button_system.state = ButtonState.All ;
	}

	/// <summary>
	/// Relies on Start having spawned the background.
	/// </summary>
	public void SetResultBgActive( bool active )
	{
		gacha_result_bg_tr_.gameObject.SetActive( active );
	}

	/// <summary>
	/// Reads the selected button of select_data, so both select_data and select_button_id must be
	/// set.
	/// </summary>
	public int  GetPriceType(){
		int price_type = gacha_system.select_data.button_param_[ gacha_system.select_button_id ].price_type_;		
		return price_type;
	}
	public IsPlayGachaResult IsPlayGacha()
	{
		// An unaffordable draw is reported by its price type. IsLotteryPay returns false only for
		// gem or friend prices, so every other type gives Ok_.
		if( IsLotteryPay() == false )
		{
			int price_type = gacha_system.select_data.button_param_[ gacha_system.select_button_id ].price_type_;
			if( price_type == (int)PriceType.Gem ){				//胞珠
				return IsPlayGachaResult.GemShortage_;
			}
			if( price_type == (int)PriceType.Friend ){				//フレンドポイント
				return IsPlayGachaResult.FriendShortage_;
			}
		}

		return IsPlayGachaResult.Ok_;
	}

	//抽選ができるかどうか
	public bool IsLotteryPay()
	{
		int type = gacha_system.select_data.button_param_[ gacha_system.select_button_id ].price_type_;
		int cost = gacha_system.select_data.button_param_[ gacha_system.select_button_id ].price_cost_;

		UserParam param = GameSystem.instance.data_system.user_param;

		if( type == (int)PriceType.Gem )
		{
			// A draw is affordable when its cost is at most the held count: a cost of 5 with 5
			// held passes, a cost of 6 fails.
			if( cost > param.get_item_data(70100003).item_count ){
				return false;
			}
		}
		else if( type == (int)PriceType.Friend)
		{
			if( cost > param.item_list.Find( s_ => s_.id == 70600001 ).item_count ){
				return false;
			}
		}

		return true;
	}

	public void InitGetLineup()
	{
	}

	public void AddGetLineup(WebClient.API.gatsha.lineupResponse res)
	{
	}

	public void SetScreenVisible(bool visible)
	{
	}

	/// <summary>
	/// Same flow as the lineup window's detail popup: category from id / 10000000, rare 6 at max
	/// level, window spawned under UICenter. It closes through EndDetailWindow.
	/// </summary>
	public void OpenDetailWindow(int item_id)
	{
		int type = item_id / 10000000 ;
		switch (type)
		{
		case (int)ShopEquipCategory.Costume:
		case (int)ShopEquipCategory.Weapon:
		{
				UserEquipParam param = new UserEquipParam();
				param.id 	= item_id ;
				param.rare  =   6 ;
				param.level = param.GetLevelMax();
				if (param.kind_ != MemoriaKind.Other)
				{
					if( type == (int)ShopEquipCategory.Costume )
					{
						detail_window_ = GameSystem.instance.pool_system.Spawn("Menu", costume_detail_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find("UICenter").transform);
					}
					else if( type == (int)ShopEquipCategory.Weapon )
					{
						detail_window_ = GameSystem.instance.pool_system.Spawn("Menu", weapon_detail_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find("UICenter").transform);
					}

					detail_window_.localPosition = Vector3.zero;
					detail_window_.localScale    = Vector3.one;

					if( type == (int)ShopEquipCategory.Costume )
					{
						CostumeWindowManager cwm = detail_window_.GetComponent<CostumeWindowManager>();
						cwm.SetCallBack (EndDetailWindow);

						cwm.Start();
						cwm.SetWindowData(param);
					}
					else if( type == (int)ShopEquipCategory.Weapon )
					{
						WeaponWindowManager wwm = detail_window_.GetComponent<WeaponWindowManager>();
						wwm.SetCallBack (EndDetailWindow);
						wwm.Start();
						wwm.SetWindowData(param);
					}
				}
		}
		break;

		default:
			Debug.LogWarning("MenuGachaInfo InvalidItemType " + item_id);
			break;
		}
	}

	/// <summary>
	/// Returns the window to the "Menu" pool and drops the reference.
	/// </summary>
	public void EndDetailWindow()
	{
		GameSystem.instance.pool_system.Despawn( "Menu" , detail_window_, 0f );
		detail_window_ = null ;
	}
}
