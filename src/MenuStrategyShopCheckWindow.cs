/*
 * Shows a confirmation popup for the shop item currently selected in StrategyMain. When spawned
 * from the pool, it spawns a child plate to display that item. It then fills in the user's run
 * points, the item's buy count and its price from the product list response, and switches the
 * shared button system to popup mode. OK and Back each play a sound, set the button state and pass
 * control on through NextState. Despawning returns the child plate to the pool.
 */
using UnityEngine;

public class MenuStrategyShopCheckWindow : MenuPrefabBase {
	#region ~子供作成に使用
	[ SerializeField ]
	private Transform spawn_obj_ = null;
	[ SerializeField ]
	private UILabel use_item_count_ = null;
	[ SerializeField ]
	private UILabel item_count_ = null;
	[ SerializeField ]
	private UILabel need_item_count_ = null;
	#endregion

	private PoolSystem pool_ = null;
	private StrategyMain main_ = null;
	private Transform spawn_ = null;

	void Awake()
	{
		pool_ = GameSystem.instance.pool_system;
		// Buttons stay off until OnSpawned has built the window and switched to Popup.
		GameSystem.instance.button_system.state = ButtonState.Off;
	}

	void OnSpawned()
	{
		GameObject mains = GameObject.Find( "StrategyMain" );
		main_ = mains.GetComponent< StrategyMain >();
		pool_ = GameSystem.instance.pool_system;
		spawn_ = pool_.Spawn( "Menu", spawn_obj_, Vector3.zero, new Quaternion(), transform );
		spawn_.localPosition = spawn_obj_.localPosition;
		spawn_.localScale = Vector3.one;
		MenuStrategyCheckPlate plate = spawn_.GetComponent< MenuStrategyCheckPlate >();

		plate.SetPlateData( main_.select_item_ );

		use_item_count_.text = GameSystem.instance.data_system.user_param.run_point.ToString();
		item_count_.text = main_.select_item_.buy_num.ToString();
		// The product list is indexed by item_id - 1, so shop item ids must start at 1 and follow
		// list order.
		need_item_count_.text = GameSystem.instance.data_system.speedrun_system.menuGetProductListAPI.Response.shop_item_list[ main_.select_item_.shop_data.item_id - 1 ].pay_count.ToString();

		GameSystem.instance.button_system.state = ButtonState.Popup;
	}

	void OnDespawned()
	{
		// The check skips the despawn when OnSpawned never created a plate.
		if( spawn_ != null )
		{
			pool_.Despawn( "Menu", spawn_, 0 );
		}
	}

	//============================================================
	//---------=決定ボタン=---------
	//============================================================
	public void PushOKButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0002" );

		GameSystem.instance.button_system.state = ButtonState.Off;

		NextState( "Next" );
	}

	//============================================================
	//---------=戻るボタン=---------
	//============================================================
	public void PushBackButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003" );

		GameSystem.instance.button_system.state = ButtonState.Window;

		NextState( "Back" );
	}
	//============================================================
}
