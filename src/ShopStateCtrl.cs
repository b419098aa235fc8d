/*
 * Runs the shop screen as a state machine whose nested states each get the controller in OnEnter
 * and share its protected fields: the shop id, the selected item, the item list, the buy result
 * code and the loaded, init-failed and restored flags. Loading goes from the start state to the
 * product-list state and, for the two payment shops, through store initialisation and transaction
 * restore, ending in ShopEndState. That state sets end_get_data_ and calls the EndGetData hook. A
 * purchase starts with limit checks in ShopBuyStartState. Then it goes either through store
 * payment (ShopAccountingLoadState) or through an in-game-item request (ShopRecoverItemAPIState),
 * and both paths end by calling the BuySuccess or BuyFailure hook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.API.shop;
using WebClient.Struct;

public class ShopStateCtrl : StateContextBase<ShopStateCtrl, ShopStateCtrl.ShopStartState>
{
	/// <summary>
	/// Overlay prefab spawned once in Awake; purchase states switch the spawned copy on and off
	/// instead of spawning it again.
	/// </summary>
	[SerializeField]
	private Transform shop_fade_;
	/// <summary>
	/// Prefab for the failed-payment popup, spawned from the pool each time
	/// ShopAccountingFailedState is entered.
	/// </summary>
	[SerializeField]
	private Transform shop_failed_popup_;
	/// <summary>
	/// Set only by ShopEndState once product data and any store initialisation have finished; while
	/// true, ShopStartState skips loading.
	/// </summary>
	protected bool end_get_data_;
	/// <summary>
	/// Set by ShopInitFailedState on the first store-init failure of a payment shop and cleared
	/// when init succeeds. While it is set, ShopEndState hands all buttons back.
	/// </summary>
	protected bool failed_init_;
	/// <summary>
	/// True when a store payment ended as a restored transaction rather than a new payment;
	/// ShopBuyEndState turns it into buy_success_ 1.
	/// </summary>
	protected bool is_restored_;
	protected ShopKind shop_kind_;
	/// <summary>
	/// Zero makes ShopStartState load nothing. It is compared against ManageShopIDs.Payment_Gem and
	/// Payment_Package to choose the store-purchase branches.
	/// </summary>
	protected int manage_shop_id_;
	/// <summary>
	/// Server message kept by ShopRecoverItemAPIState for error codes 40008 and 40009;
	/// ShopBuyFailedState shows it once and then resets it to empty.
	/// </summary>
	protected string over_extension_text_ = string.Empty;
	/// <summary>
	/// Result code: -1 means no result or failed, 0 means bought, and 1 means bought through a
	/// restore. ShopAccountingEndState branches on -1, 0 and anything else.
	/// </summary>
	protected int buy_success_ = -1;
	/// <summary>
	/// Item the purchase states act on: pay_item_id chooses the payment path, product_id goes to
	/// the payment log, and sale_item_id goes to recoverItemAPI.
	/// </summary>
	protected ShopItemData select_item_ = new ShopItemData();
	/// <summary>
	/// Product list for the current shop. The loading states replace it and may append to it for a
	/// while, but leave it holding the current shop's response.
	/// </summary>
	protected List<ShopItemData> item_data_ = new List<ShopItemData>();
	protected float recieved_time_;
	protected GameObject fade_object_;

	public bool end_get_data
	{
		get
		{
			return end_get_data_;
		}
	}

	/// <summary>
	/// Hook for subclasses, called by ShopEndState right after end_get_data_ becomes true.
	/// </summary>
	protected virtual void EndGetData()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		// The null check keeps a second Awake from spawning another overlay. The overlay is
		// parented to this object, given UIPanel depth 500 and hidden until ShopBuyStartState
		// shows it.
		if (shop_fade_ != null && fade_object_ == null)
		{
			PoolSystem pool_system = GameSystem.instance.pool_system;
			Transform transform = null;
			transform = pool_system.Spawn("Shop", shop_fade_, Vector3.zero, Quaternion.identity, base.transform);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			transform.GetComponent<UIPanel>().depth = 500;
			fade_object_ = transform.gameObject;
			fade_object_.SetActive(false);
		}
	}

	public ShopKind shop_kind
	{
		get
		{
			return shop_kind_;
		}
	}

	public int manage_shop_id
	{
		get
		{
			return manage_shop_id_;
		}
	}

	/// <summary>
	/// Hook called by ShopBuyEndState with buy_success_ already at 0 or 1, and by
	/// ShopAccountingEndState when buy_success_ is 0.
	/// </summary>
	protected virtual void BuySuccess()
	{
	}

	/// <summary>
	/// Hook that takes a shop id. ShopBuyStartState passes an id matched to the currency the user
	/// lacks, and ShopAccountingEndState passes the current shop id.
	/// </summary>
	protected virtual void BuyFailure(int manage_shop_id)
	{
	}

	public class ShopAccountingEndState : StateBase<ShopStateCtrl>
	{
		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl)
		{
		}

		/// <summary>
		/// Hides the overlay first, then reports by result code. On the path from
		/// ShopBuyFailedState the code is already -1, so only the buttons are handed back.
		/// </summary>
		private IEnumerator stateCoroutine(ShopStateCtrl state_ctrl)
		{
			state_ctrl.fade_object_.SetActive(false);
			if (state_ctrl.buy_success_ == 0)
			{
				state_ctrl.BuySuccess();
			}
			else if (state_ctrl.buy_success_ == -1)
			{
				GameSystem.instance.button_system.state = ButtonState.All;
			}
			else
			{
				state_ctrl.BuyFailure(state_ctrl.manage_shop_id_);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Failed-payment popup for the store path. Its OK callback despawns the popup and resets the
	/// buttons but sets no new state.
	/// </summary>
	public class ShopAccountingFailedState : StateBase<ShopStateCtrl>
	{
		private Transform popup_trans_;
		private PopupSystem popup_system_ = GameSystem.instance.popup_system;
		private ShopStateCtrl state_ctrl_;

		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			state_ctrl_ = state_ctrl;
			if (state_ctrl.shop_failed_popup_ != null)
			{
				popup_trans_ = GameSystem.instance.pool_system.Spawn("Shop", state_ctrl.shop_failed_popup_, Vector3.zero, Quaternion.identity);
				popup_trans_.parent = state_ctrl.transform;
				// Home shops place the popup centred and 50 units up; other kinds shift it a
				// further 100 units left.
				if (state_ctrl.shop_kind == ShopKind.Home)
				{
					popup_trans_.localPosition = new Vector3(0f, 50f, 0f);
				}
				else
				{
					popup_trans_.localPosition = new Vector3(-100f, 50f, 0f);
				}
				// Spawned with zero Y scale; this state never sets the scale back.
				popup_trans_.localScale = new Vector3(1f, 0f, 1f);
				popup_trans_.GetComponent<PayCancelWindow>().ok_callback_ = CloseWindow;
			}
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl_)
		{
		}

		private void EndAccounting()
		{
			popup_system_.Close(ChangeState);
		}

		/// <summary>
		/// Hides the overlay and clears the result to -1. Payment_Package shops get popup-mode
		/// buttons; every other shop gets all buttons.
		/// </summary>
		private void ChangeState()
		{
			state_ctrl_.fade_object_.SetActive(false);
			state_ctrl_.buy_success_ = -1;
			if (state_ctrl_.manage_shop_id == ManageShopIDs.Payment_Package.Value)
			{
				GameSystem.instance.button_system.state = ButtonState.Popup;
			}
			else
			{
				GameSystem.instance.button_system.state = ButtonState.All;
			}
		}

		public void CloseWindow()
		{
			GameSystem.instance.pool_system.Despawn("Shop", popup_trans_);
			ChangeState();
		}
	}

	/// <summary>
	/// Store payment path, chosen by ShopBuyStartState when the selected item has pay_item_id 0.
	/// </summary>
	public class ShopAccountingLoadState : StateBase<ShopStateCtrl>
	{
		private GameSystem game_system_;
		private PurchaseSystem purchase_system_;

		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			game_system_ = GameSystem.instance;
			purchase_system_ = game_system_.purchase_system;
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		private IEnumerator stateCoroutine(ShopStateCtrl state_ctrl)
		{
			state_ctrl.is_restored_ = false;
			// The result starts at 0 and every failure branch below sets it back to -1 before
			// moving to ShopAccountingFailedState.
			state_ctrl.buy_success_ = 0;
			yield return null;
			// The product id is logged on the server first, and only a successful log starts the
			// store purchase.
			paymentLogSetAPI log_set_api = new paymentLogSetAPI();
			log_set_api.on_succeeded += delegate
			{
				state_ctrl.StartCoroutine(LogSetSucceededCoroutine(state_ctrl));
			};
			log_set_api.on_failed += delegate
			{
				state_ctrl.buy_success_ = -1;
				state_ctrl.SetState<ShopAccountingFailedState>();
			};
			log_set_api.Request(state_ctrl.select_item_.product_id);
		}

		private IEnumerator LogSetSucceededCoroutine(ShopStateCtrl state_ctrl)
		{
			// If PurchaseItem returns false it fails at once; otherwise the purchase system is
			// polled once per frame until is_end, and is_purchase decides whether payment follows.
			purchase_system_.purchase_item_ = true;
			if (purchase_system_.PurchaseItem(state_ctrl.select_item_))
			{
				while (true)
				{
					if (purchase_system_.is_end)
					{
						break;
					}
					yield return null;
				}
				if (purchase_system_.is_purchase)
				{
					state_ctrl.StartCoroutine(paymentCoroutine(state_ctrl));
				}
				else
				{
					state_ctrl.buy_success_ = -1;
					state_ctrl.SetState<ShopAccountingFailedState>();
				}
			}
			else
			{
				state_ctrl.buy_success_ = -1;
				state_ctrl.SetState<ShopAccountingFailedState>();
			}
		}

		/// <summary>
		/// Starts payment, waits for is_end plus one more frame, then reads the outcome flags.
		/// </summary>
		private IEnumerator paymentCoroutine(ShopStateCtrl state_ctrl)
		{
			purchase_system_.payment();
			while (true)
			{
				if (purchase_system_.is_end)
				{
					break;
				}
				yield return null;
			}
			yield return null;
			// A restore with no payment is checked before is_failed, so it wins even if is_failed
			// is also set. Restore and ordinary success both refresh user data, but only a restore
			// sets is_restored_.
			if (!purchase_system_.is_payment && purchase_system_.is_restored)
			{
				state_ctrl.is_restored_ = true;
				state_ctrl.SetState<ShopGetUserDataAPI>();
			}
			else if (purchase_system_.is_failed)
			{
				state_ctrl.SetState<ShopAccountingFailedState>();
			}
			else
			{
				state_ctrl.SetState<ShopGetUserDataAPI>();
			}
		}
	}

	/// <summary>
	/// Final success state for both payment paths; it hides the overlay and records 1 for a restore
	/// or 0 otherwise before calling BuySuccess.
	/// </summary>
	public class ShopBuyEndState : StateBase<ShopStateCtrl>
	{
		public override void OnEnter(ShopStateCtrl state_ctrl_)
		{
			state_ctrl_.StartCoroutine(stateCoroutine(state_ctrl_));
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl_)
		{
		}

		private IEnumerator stateCoroutine(ShopStateCtrl state_ctrl)
		{
			state_ctrl.fade_object_.SetActive(false);
			if (state_ctrl.is_restored_)
			{
				state_ctrl.buy_success_ = 1;
			}
			else
			{
				state_ctrl.buy_success_ = 0;
			}
			state_ctrl.BuySuccess();
			yield return null;
		}
	}

	/// <summary>
	/// Entered when the in-game-item request returns an error. It shows a payment-failed popup, and
	/// OK leads to ShopAccountingEndState.
	/// </summary>
	public class ShopBuyFailedState : StateBase<ShopStateCtrl>
	{
		private PopupSystem popup_system_ = GameSystem.instance.popup_system;
		private PopupParam popup_param_ = new PopupParam();
		private ShopStateCtrl state_ctrl_;

		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			state_ctrl_ = state_ctrl;
			// A saved server message is added as fixed text beside the text keys and is cleared
			// right away, so a later failure without a message shows only the keyed text.
			if (state_ctrl_.over_extension_text_ != string.Empty)
			{
				popup_param_ = new PopupParam();
				popup_param_.popup_mode_ = PopupMode.Normal;
				popup_param_.header_text_key_ = "pay_failed";
				popup_param_.popup_fixed_text_ = state_ctrl_.over_extension_text_;
				popup_param_.popup_text_key_ = "pay_failed_text";
				state_ctrl_.over_extension_text_ = string.Empty;
				popup_param_.ok_call_back_ = delegate
				{
					EndAccounting();
				};
				popup_system_.param_ = popup_param_;
				popup_system_.OpenWindow();
			}
			else
			{
				popup_param_ = new PopupParam();
				popup_param_.popup_mode_ = PopupMode.Normal;
				popup_param_.header_text_key_ = "pay_failed";
				popup_param_.popup_text_key_ = "pay_failed_text";
				popup_param_.ok_call_back_ = delegate
				{
					EndAccounting();
				};
				popup_system_.param_ = popup_param_;
				popup_system_.OpenWindow();
			}
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl_)
		{
		}

		private void EndAccounting()
		{
			popup_system_.Close(ChangeState);
		}

		private void ChangeState()
		{
			// Setting -1 before ShopAccountingEndState makes that state take its button-reset
			// branch instead of a hook.
			state_ctrl_.buy_success_ = -1;
			GameSystem.instance.button_system.state = ButtonState.All;
			state_ctrl_.SetState<ShopAccountingEndState>();
		}
	}

	/// <summary>
	/// Waits no frame of its own: it asks for ShopRecoverItemAPIState at once and only then yields.
	/// </summary>
	public class ShopBuyLoadState : StateBase<ShopStateCtrl>
	{
		public override void OnEnter(ShopStateCtrl state_ctrl_)
		{
			state_ctrl_.StartCoroutine(stateCoroutine(state_ctrl_));
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl_)
		{
		}

		private IEnumerator stateCoroutine(ShopStateCtrl state_ctrl_)
		{
			state_ctrl_.SetState<ShopRecoverItemAPIState>();
			yield return null;
		}
	}

	/// <summary>
	/// Checks the selected item before any purchase starts. Each rejection opens its own popup or
	/// calls BuyFailure, and only an accepted item starts the coroutine.
	/// </summary>
	public class ShopBuyStartState : StateBase<ShopStateCtrl>
	{
		private PopupSystem popup_system_ = GameSystem.instance.popup_system;
		private PopupParam popup_param_ = new PopupParam();
		private bool cancel;
		private ShopStateCtrl state_ctrl_;

		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			state_ctrl_ = state_ctrl;
			GameSystem instance = GameSystem.instance;
			UserParam user_param = instance.data_system.user_param;
			// Cleared before the checks, so a rejected attempt leaves -1.
			state_ctrl_.buy_success_ = -1;
			// The limit checks open their popups themselves and return true, so the overlay stays
			// hidden and no purchase state follows.
			if (CheckUserParamLimit())
			{
				return;
			}
			if (CheckSummonLimit())
			{
				return;
			}
			// For these three pay item ids a count below pay_count cancels through BuyFailure
			// without a popup; for example, holding 3 with pay_count 5 cancels, while 5 with 5
			// goes on. Any other id goes to the event-point check.
			switch (state_ctrl_.select_item_.pay_item_id)
			{
				case 70100003:
					if (user_param.get_item_data(70100003).item_count < state_ctrl_.select_item_.pay_count)
					{
						cancel = true;
						state_ctrl_.BuyFailure(ManageShopIDs.Payment_Gem.Value);
					}
					break;
				case 70800001:
					if (user_param.get_item_data(state_ctrl_.select_item_.pay_item_id).item_count < state_ctrl_.select_item_.pay_count)
					{
						cancel = true;
						state_ctrl_.BuyFailure(ManageShopIDs.Arena.Value);
					}
					break;
				case 71000002:
					if (user_param.get_item_data(state_ctrl_.select_item_.pay_item_id).item_count < state_ctrl_.select_item_.pay_count)
					{
						cancel = true;
						state_ctrl_.BuyFailure(ManageShopIDs.SpeedrunReminiscence.Value);
					}
					break;
				default:
					if (CheckPointEventItem())
					{
						cancel = true;
					}
					else
					{
						cancel = false;
					}
					break;
			}
			if (!cancel)
			{
				state_ctrl_.StartCoroutine(stateCoroutine());
			}
		}

		/// <summary>
		/// Shows the overlay. Pay item id 0 marks a store purchase; any other id pays with an
		/// in-game item through ShopBuyLoadState.
		/// </summary>
		private IEnumerator stateCoroutine()
		{
			state_ctrl_.fade_object_.SetActive(true);
			if (state_ctrl_.select_item_.pay_item_id == 0)
			{
				state_ctrl_.SetState<ShopAccountingLoadState>();
			}
			else
			{
				state_ctrl_.SetState<ShopBuyLoadState>();
			}
			yield return null;
		}

		/// <summary>
		/// Fixed-text popup for the stamina limit. Its OK closes the popup and hands back all
		/// buttons.
		/// </summary>
		private void OverStamina()
		{
			popup_param_ = new PopupParam();
			popup_param_.popup_mode_ = PopupMode.Normal;
			popup_param_.header_fixed_text_ = "購入不可";
			popup_param_.popup_fixed_text_ = "スタミナは最大です";
			popup_param_.ok_call_back_ = delegate
			{
				EndAccounting();
			};
			popup_system_.param_ = popup_param_;
			popup_system_.OpenWindow();
		}

		/// <summary>
		/// Same flow as OverStamina, with the arena-point text.
		/// </summary>
		private void OverArenaPoint()
		{
			popup_param_ = new PopupParam();
			popup_param_.popup_mode_ = PopupMode.Normal;
			popup_param_.header_fixed_text_ = "購入不可";
			popup_param_.popup_fixed_text_ = "バトルポイントは最大です";
			popup_param_.ok_call_back_ = delegate
			{
				EndAccounting();
			};
			popup_system_.param_ = popup_param_;
			popup_system_.OpenWindow();
		}

		private void EndAccounting()
		{
			popup_system_.Close(ChangeState);
		}

		/// <summary>
		/// Only hands back the buttons; the controller stays in this state.
		/// </summary>
		private void ChangeState()
		{
			GameSystem.instance.button_system.state = ButtonState.All;
		}

		/// <summary>
		/// Applies only when the pay item is of the event-point kind and the user holds fewer than
		/// pay_count of it. The popup text joins the item's name to a fixed suffix.
		/// </summary>
		private bool CheckPointEventItem()
		{
			ShopItemData select_item_ = state_ctrl_.select_item_;
			if (Seven.GetItemKind(select_item_.pay_item_id) == GameDefine.ITEM_KIND.ITEM_KIND_EVENT_POINT && GameSystem.instance.data_system.user_param.get_item_data(select_item_.pay_item_id).item_count < select_item_.pay_count)
			{
				popup_param_ = new PopupParam();
				popup_param_.popup_mode_ = PopupMode.Normal;
				popup_param_.header_fixed_text_ = "購入不可";
				popup_param_.popup_fixed_text_ = Seven.GetName(select_item_.pay_item_id) + "が不足しています";
				popup_param_.ok_call_back_ = delegate
				{
					EndAccounting();
				};
				popup_system_.param_ = popup_param_;
				popup_system_.OpenWindow();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads item_id[0], so the selected item needs at least one entry. Blocking uses
		/// at-or-above; for example, stamina 100 against a recovery limit of 100 is blocked.
		/// </summary>
		private bool CheckUserParamLimit()
		{
			MenuSystem menu_system = GameSystem.instance.data_system.menu_system;
			if (state_ctrl_.select_item_.item_id[0] == 71601001 && menu_system.stamina_recovery_limit_ <= menu_system.stamina)
			{
				OverStamina();
				return true;
			}
			if (state_ctrl_.select_item_.item_id[0] == 71602001 && menu_system.max_arena_point <= menu_system.arena_point)
			{
				OverArenaPoint();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies only to summon-type items. A summon the user does not own passes; an owned one
		/// passes only while its limit_break stays below magic-number entry 72.
		/// </summary>
		private bool CheckSummonLimit()
		{
			if (Seven.GetDictionaryKind_Enum(state_ctrl_.select_item_.item_id[0]) != GameDefine.TYPE.ITEM_TYPE_SUMMON)
			{
				return false;
			}
			SummonData summonData = GameSystem.instance.data_system.user_param.summon_list.Find((SummonData data) => data.summon_id == state_ctrl_.select_item_.item_id[0]);
			if (summonData != null && summonData.limit_break >= GameSystem.instance.data_system.dictionary_data_system.GetMagicNumberDictionary(72).magic_namber_num)
			{
				popup_param_ = new PopupParam();
				popup_param_.popup_mode_ = PopupMode.Normal;
				popup_param_.header_text_key_ = "buy_failed";
				popup_param_.popup_text_key_ = "summon_buy_failed";
				popup_param_.ok_call_back_ = delegate
				{
					EndAccounting();
				};
				popup_system_.param_ = popup_param_;
				popup_system_.OpenWindow();
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Final loading state. For the two payment shops it fetches both payment lists again and
	/// re-initialises the store before marking data as loaded; other shops skip straight to the
	/// finish.
	/// </summary>
	public class ShopEndState : StateBase<ShopStateCtrl>
	{
		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine(ShopStateCtrl state_ctrl)
		{
			getProductListAPI API_ = new getProductListAPI();
			// Remains 0 for any other shop, which skips every request below.
			API_.manage_shop_id = 0;
			int shop_id = state_ctrl.manage_shop_id_;
			if (shop_id == ManageShopIDs.Payment_Gem.Value)
			{
				API_.manage_shop_id = ManageShopIDs.Payment_Gem.Value;
			}
			else if (shop_id == ManageShopIDs.Payment_Package.Value)
			{
				API_.manage_shop_id = ManageShopIDs.Payment_Package.Value;
			}
			GameSystem.instance.loading.play();
			if (API_.manage_shop_id != 0)
			{
				List<ShopItemData> item_list = new List<ShopItemData>();
				API_.Request();
				while (true)
				{
					if (API_.is_end)
					{
						break;
					}
					yield return null;
				}
				// item_data_ keeps only the current shop's response, while item_list gathers both
				// responses for store initialisation.
				state_ctrl.item_data_ = new List<ShopItemData>();
				List<ShopItemData>.Enumerator enumerator = API_.item_data.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ShopItemData current = enumerator.Current;
						state_ctrl.item_data_.Add(current);
						item_list.Add(current);
					}
				}
				finally
				{
					enumerator.Dispose();
				}
				yield return null;
				// Swaps to the other payment shop; for example, a Payment_Gem shop requests Gem
				// first and Package second.
				if (shop_id == ManageShopIDs.Payment_Gem.Value)
				{
					API_.manage_shop_id = ManageShopIDs.Payment_Package.Value;
				}
				else if (shop_id == ManageShopIDs.Payment_Package.Value)
				{
					API_.manage_shop_id = ManageShopIDs.Payment_Gem.Value;
				}
				API_.Request();
				while (true)
				{
					if (API_.is_end)
					{
						break;
					}
					yield return null;
				}
				List<ShopItemData>.Enumerator enumerator2 = API_.item_data.GetEnumerator();
				try
				{
					while (enumerator2.MoveNext())
					{
						ShopItemData current2 = enumerator2.Current;
						item_list.Add(current2);
					}
				}
				finally
				{
					enumerator2.Dispose();
				}
				List<PurchaseSystem.ProductData> data_list = new List<PurchaseSystem.ProductData>();
				List<ShopItemData>.Enumerator enumerator3 = item_list.GetEnumerator();
				try
				{
					while (enumerator3.MoveNext())
					{
						ShopItemData item_data = enumerator3.Current;
						// Entries with an empty product_id have no store product and are not
						// registered.
						if (item_data.product_id != string.Empty)
						{
							PurchaseSystem.ProductData productData = new PurchaseSystem.ProductData();
							productData.name_ = item_data.product_name;
							productData.id_ = item_data.product_id;
							productData.store_ = "GooglePlay";
							data_list.Add(productData);
						}
					}
				}
				finally
				{
					enumerator3.Dispose();
				}
				// Waits on is_init_end, not is_init, so the finish below runs whether or not
				// initialisation worked.
				GameSystem.instance.purchase_system.Reset();
				GameSystem.instance.purchase_system.Init(data_list);
				while (!GameSystem.instance.purchase_system.is_init_end)
				{
					yield return null;
				}
			}
			yield return null;
			GameSystem.instance.loading.end();
			state_ctrl.end_get_data_ = true;
			state_ctrl.EndGetData();
			// failed_init_ comes from ShopInitFailedState; it is left set here.
			if (state_ctrl.failed_init_)
			{
				GameSystem.instance.button_system.state = ButtonState.All;
			}
			yield return null;
		}
	}

	/// <summary>
	/// First loading step: requests the current shop's list. Payment shops with items also
	/// initialise the store and restore transactions before ShopEndState.
	/// </summary>
	public class ShopGetProductListAPIState : StateBase<ShopStateCtrl>
	{
		private GameSystem game_system_;
		private PurchaseSystem purchase_system_;
		private ShopStateCtrl state_ctrl_;
		private getProductListAPI API_;
		private List<ShopItemData> shop_item_data_ = new List<ShopItemData>();

		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			game_system_ = GameSystem.instance;
			purchase_system_ = game_system_.purchase_system;
			state_ctrl_ = state_ctrl;
			state_ctrl_.StartCoroutine(stateCoroutine());
		}

		private IEnumerator stateCoroutine()
		{
			API_ = new getProductListAPI();
			API_.manage_shop_id = state_ctrl_.manage_shop_id_;
			game_system_.loading.play();
			API_.Request();
			while (true)
			{
				if (API_.is_end)
				{
					break;
				}
				yield return null;
			}
			EndAPI();
			yield return null;
		}

		private void EndAPI()
		{
			int manage_shop_id = state_ctrl_.manage_shop_id_;
			// shop_item_data_ is a separate copy of this first response, used to put item_data_
			// back after purchaseCoroutine appends the secondary list.
			state_ctrl_.item_data_ = API_.item_data;
			shop_item_data_ = new List<ShopItemData>();
			List<ShopItemData>.Enumerator enumerator = API_.item_data.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ShopItemData current = enumerator.Current;
					shop_item_data_.Add(current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			state_ctrl_.recieved_time_ = API_.recieved_time;
			game_system_.loading.end();
			// Both payment shops follow the same rule: a non-empty list starts store
			// initialisation, and an empty list or any other shop finishes at once.
			if (manage_shop_id == ManageShopIDs.Payment_Gem.Value)
			{
				if (state_ctrl_.item_data_.Count != 0)
				{
					state_ctrl_.StartCoroutine(purchaseCoroutine());
				}
				else
				{
					state_ctrl_.SetState<ShopEndState>();
				}
			}
			else if (manage_shop_id == ManageShopIDs.Payment_Package.Value)
			{
				if (state_ctrl_.item_data_.Count != 0)
				{
					state_ctrl_.StartCoroutine(purchaseCoroutine());
				}
				else
				{
					state_ctrl_.SetState<ShopEndState>();
				}
			}
			else
			{
				state_ctrl_.SetState<ShopEndState>();
			}
		}

		private IEnumerator purchaseCoroutine()
		{
			List<PurchaseSystem.ProductData> data_list = new List<PurchaseSystem.ProductData>();
			game_system_.loading.play();
			if (state_ctrl_.manage_shop_id_ == ManageShopIDs.Payment_Gem.Value)
			{
				// Re-sends the same API object with a fixed secondary id for each payment shop.
				API_.manage_shop_id = 170500002;
			}
			else if (state_ctrl_.manage_shop_id_ == ManageShopIDs.Payment_Package.Value)
			{
				API_.manage_shop_id = 170200002;
			}
			API_.Request();
			while (true)
			{
				if (API_.is_end)
				{
					break;
				}
				yield return null;
			}
			List<ShopItemData>.Enumerator enumerator = API_.item_data.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ShopItemData item_data = enumerator.Current;
					// Only secondary entries that have a product id are appended.
					if (item_data.product_id != string.Empty)
					{
						state_ctrl_.item_data_.Add(item_data);
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			// Registers every item with a product id from the combined list, first response and
			// appended entries alike.
			List<ShopItemData>.Enumerator enumerator2 = state_ctrl_.item_data_.GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					ShopItemData item_data = enumerator2.Current;
					if (item_data.product_id != string.Empty)
					{
						PurchaseSystem.ProductData productData = new PurchaseSystem.ProductData();
						productData.name_ = item_data.product_name;
						productData.id_ = item_data.product_id;
						productData.store_ = "GooglePlay";
						data_list.Add(productData);
					}
				}
			}
			finally
			{
				enumerator2.Dispose();
			}
			purchase_system_.Reset();
			purchase_system_.Init(data_list);
			while (true)
			{
				if (purchase_system_.is_init_end)
				{
					break;
				}
				yield return null;
			}
			yield return null;
			// Puts back the first response's copy, so the appended items serve only store
			// initialisation. An empty first copy leaves the combined list in place.
			if (shop_item_data_.Count != 0)
			{
				state_ctrl_.item_data_ = new List<ShopItemData>();
				state_ctrl_.item_data_ = shop_item_data_;
				shop_item_data_ = new List<ShopItemData>();
			}
			// Unlike ShopEndState, this checks is_init: success clears failed_init_ and restores
			// transactions, and failure shows the init-failed popup.
			if (purchase_system_.is_init)
			{
				state_ctrl_.failed_init_ = false;
				state_ctrl_.StartCoroutine(restoreCoroutine());
			}
			else
			{
				state_ctrl_.SetState<ShopInitFailedState>();
			}
		}

		/// <summary>
		/// Skips straight to ShopEndState when a restore has already ended. Otherwise it waits for
		/// is_end, then is_all_progress_ended, then is_restored_end, in that order.
		/// </summary>
		private IEnumerator restoreCoroutine()
		{
			if (purchase_system_.is_restored_end)
			{
				state_ctrl_.SetState<ShopEndState>();
				yield break;
			}
			purchase_system_.RestoreTransactions();
			while (true)
			{
				if (purchase_system_.is_end)
				{
					break;
				}
				yield return null;
			}
			while (true)
			{
				if (purchase_system_.is_all_progress_ended)
				{
					break;
				}
				yield return null;
			}
			while (true)
			{
				if (purchase_system_.is_restored_end)
				{
					break;
				}
				yield return null;
			}
			// A restore that also purchased shows a pending-purchase notice; a restore without a
			// purchase shows the restore-failed popup; no restore just finishes loading.
			if (purchase_system_.is_restored)
			{
				if (purchase_system_.is_purchase)
				{
					EndRestorePopup();
				}
				else
				{
					state_ctrl_.SetState<ShopRestoreFailedState>();
				}
			}
			else
			{
				state_ctrl_.SetState<ShopEndState>();
			}
		}

		/// <summary>
		/// The popup's OK closes the window, and the close callback moves to ShopEndState.
		/// </summary>
		private void EndRestorePopup()
		{
			PopupParam popupParam = new PopupParam();
			PopupSystem popup_system = GameSystem.instance.popup_system;
			popupParam = new PopupParam();
			popupParam.popup_mode_ = PopupMode.Normal;
			popupParam.header_text_key_ = "restore_failed";
			popupParam.popup_text_key_ = "last_purchase_process_text";
			popupParam.ok_call_back_ = delegate
			{
				EndOpenWindow();
			};
			popup_system.param_ = popupParam;
			popup_system.OpenWindow();
		}

		private void EndOpenWindow()
		{
			GameSystem.instance.popup_system.Close(EndRestore);
		}

		private void EndRestore()
		{
			state_ctrl_.SetState<ShopEndState>();
		}

		/// <summary>
		/// Checks the receipt, waits for is_end, then moves to the restore-success popup.
		/// </summary>
		private IEnumerator paymentCoroutine()
		{
			purchase_system_.CheckReceipt();
			while (true)
			{
				if (purchase_system_.is_end)
				{
					break;
				}
				yield return null;
			}
			state_ctrl_.SetState<ShopRestoreSuccessState>();
			yield return null;
		}
	}

	/// <summary>
	/// Refreshes user data after a store payment, then updates the status bars. Scene objects named
	/// Stamina, BattlePoint and Jem, each with a MenuStatusBar, must exist.
	/// </summary>
	public class ShopGetUserDataAPI : StateBase<ShopStateCtrl>
	{
		private GameSystem game_system_;
		/// <summary>
		/// Created once for each state instance and sent again on every entry.
		/// </summary>
		private getUserDataAPI API_ = new getUserDataAPI();
		private ShopStateCtrl state_ctrl_;

		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			game_system_ = GameSystem.instance;
			state_ctrl_ = state_ctrl;
			state_ctrl_.StartCoroutine(stateCoroutine());
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl)
		{
		}

		private IEnumerator stateCoroutine()
		{
			game_system_.loading.play();
			API_.Request();
			while (true)
			{
				if (API_.is_end)
				{
					break;
				}
				yield return null;
			}
			game_system_.loading.end();
			UserParam param = game_system_.data_system.user_param;
			GameObject.Find("Stamina").GetComponent<MenuStatusBar>().SetParam(param);
			GameObject.Find("BattlePoint").GetComponent<MenuStatusBar>().SetParam(param);
			GameObject.Find("Jem").GetComponent<MenuStatusBar>().SetParam(param);
			state_ctrl_.SetState<ShopBuyEndState>();
			yield return null;
		}
	}

	/// <summary>
	/// Shown when store initialisation fails. The buttons are enabled before the popup so that its
	/// OK can be pressed.
	/// </summary>
	public class ShopInitFailedState : StateBase<ShopStateCtrl>
	{
		private PopupSystem popup_system_ = GameSystem.instance.popup_system;
		private PopupParam popup_param_ = new PopupParam();
		private ShopStateCtrl state_ctrl_;

		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			state_ctrl_ = state_ctrl;
			GameSystem.instance.button_system.state = ButtonState.All;
			popup_param_ = new PopupParam();
			popup_param_.popup_mode_ = PopupMode.Normal;
			popup_param_.header_text_key_ = "init_failed";
			popup_param_.popup_text_key_ = "init_failed_text";
			popup_param_.ok_call_back_ = delegate
			{
				ReStartRestore();
			};
			popup_system_.param_ = popup_param_;
			popup_system_.OpenWindow();
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl_)
		{
		}

		private void ReStartRestore()
		{
			popup_system_.Close(ChangeState);
		}

		/// <summary>
		/// Shops other than the payment ones retry the product list. A payment shop's first failure
		/// sets failed_init_ and reloads through ShopEndState; once the flag is set, OK only hands
		/// back the buttons.
		/// </summary>
		private void ChangeState()
		{
			GameSystem.instance.loading.end();
			GameSystem.instance.button_system.state = ButtonState.All;
			if (state_ctrl_.manage_shop_id_ != ManageShopIDs.Payment_Gem.Value && state_ctrl_.manage_shop_id_ != ManageShopIDs.Payment_Package.Value)
			{
				state_ctrl_.SetState<ShopGetProductListAPIState>();
			}
			else if (!state_ctrl_.failed_init_)
			{
				state_ctrl_.failed_init_ = true;
				state_ctrl_.SetState<ShopEndState>();
			}
			else if (state_ctrl_.failed_init_)
			{
				GameSystem.instance.button_system.state = ButtonState.All;
			}
		}
	}

	/// <summary>
	/// Pays with in-game items by sending sale_item_id. All buttons stay off until a later state
	/// turns them back on.
	/// </summary>
	public class ShopRecoverItemAPIState : StateBase<ShopStateCtrl>
	{
		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
		}

		private IEnumerator stateCoroutine(ShopStateCtrl state_ctrl_)
		{
			Loading loading_effect = GameSystem.instance.loading;
			loading_effect.play();
			GameSystem.instance.button_system.state = ButtonState.Off;
			recoverItemAPI API_ = new recoverItemAPI();
			API_.Request(state_ctrl_.select_item_.sale_item_id);
			while (!API_.is_end)
			{
				yield return null;
			}
			if (API_.is_error)
			{
				loading_effect.end();
				// Only these two error codes keep the server message; any error goes to
				// ShopBuyFailedState.
				if (API_.error_info.code == "40008" || API_.error_info.code == "40009")
				{
					state_ctrl_.over_extension_text_ = API_.error_info.message;
				}
				state_ctrl_.SetState<ShopBuyFailedState>();
			}
			else
			{
				// The refresh runs on GameSystem's coroutine manager instead of this controller's
				// StartCoroutine.
				GameSystem.instance.coroutine_manager.Run(HitRefreshAPI(API_.response));
			}
		}

		private IEnumerator HitRefreshAPI(recoverItemResponse recover_response)
		{
			// refresh_param is a bit mask with 1 for user data, 2 for stamina and 4 for inventory,
			// sent one after another. For example, 5 refreshes user data and then inventory and
			// skips stamina.
			int api_kind = recover_response.refresh_param;
			if ((api_kind & 1) != 0)
			{
				getUserDataAPI api = new getUserDataAPI();
				api.Request();
				yield return WaitAPI(api);
			}
			if ((api_kind & 2) != 0)
			{
				getStaminaAPI api2 = new getStaminaAPI();
				api2.Request();
				yield return WaitAPI(api2);
			}
			if ((api_kind & 4) != 0)
			{
				getAllInventoryAPI api3 = new getAllInventoryAPI();
				api3.Request();
				yield return WaitAPI(api3);
			}
			GameSystem.instance.loading.end();
			// The loading effect ends only after every requested refresh, and then the status bars
			// are redrawn.
			RefreshUI(api_kind);
			Owner.SetState<ShopBuyEndState>();
		}

		/// <summary>
		/// The Stamina and BattlePoint bars are redrawn only when bit 2 is set; the Jem bar is
		/// always redrawn.
		/// </summary>
		private void RefreshUI(int refresh_param)
		{
			UserParam user_param = GameSystem.instance.data_system.user_param;
			if ((refresh_param & 2) != 0)
			{
				GameObject.Find("Stamina").GetComponent<MenuStatusBar>().SetParam(user_param);
				GameObject.Find("BattlePoint").GetComponent<MenuStatusBar>().SetParam(user_param);
			}
			GameObject.Find("Jem").GetComponent<MenuStatusBar>().SetParam(user_param);
		}

		/// <summary>
		/// Yields each frame until the request reports is_end, whether it succeeded or not.
		/// </summary>
		private IEnumerator WaitAPI(I_APICommon api)
		{
			while (!api.is_end)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Restore-failed popup; OK closes it and finishes loading through ShopEndState.
	/// </summary>
	public class ShopRestoreFailedState : StateBase<ShopStateCtrl>
	{
		private PopupSystem popup_system_ = GameSystem.instance.popup_system;
		private PopupParam popup_param_ = new PopupParam();
		private ShopStateCtrl state_ctrl_;

		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			state_ctrl_ = state_ctrl;
			popup_param_ = new PopupParam();
			popup_param_.popup_mode_ = PopupMode.Normal;
			popup_param_.header_text_key_ = "restore_failed";
			popup_param_.popup_text_key_ = "restore_failed_text";
			popup_param_.ok_call_back_ = delegate
			{
				ReStartRestore();
			};
			popup_system_.param_ = popup_param_;
			popup_system_.OpenWindow();
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl_)
		{
		}

		private void ReStartRestore()
		{
			popup_system_.Close(ChangeState);
		}

		private void ChangeState()
		{
			state_ctrl_.SetState<ShopEndState>();
		}
	}

	/// <summary>
	/// Restore-success popup; after closing, the buttons go to window mode before ShopEndState
	/// runs.
	/// </summary>
	public class ShopRestoreSuccessState : StateBase<ShopStateCtrl>
	{
		private PopupSystem popup_system_ = GameSystem.instance.popup_system;
		private PopupParam popup_param_ = new PopupParam();
		private ShopStateCtrl state_ctrl_;

		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			state_ctrl_ = state_ctrl;
			popup_param_ = new PopupParam();
			popup_param_.popup_mode_ = PopupMode.Normal;
			popup_param_.header_text_key_ = "restore_success";
			popup_param_.popup_text_key_ = "restore_success_text";
			popup_param_.ok_call_back_ = delegate
			{
				EndRestore();
			};
			popup_system_.param_ = popup_param_;
			popup_system_.OpenWindow();
		}

		public override void OnUpdate(ShopStateCtrl state_ctrl)
		{
		}

		private void EndRestore()
		{
			popup_system_.Close(ChangeState);
		}

		private void ChangeState()
		{
			GameSystem.instance.button_system.state = ButtonState.Window;
			state_ctrl_.SetState<ShopEndState>();
		}
	}

	/// <summary>
	/// Loads only when no data is loaded yet and the shop id is non-zero. Otherwise only Home shops
	/// get normal buttons, and other kinds keep their button state.
	/// </summary>
	public class ShopStartState : StateBase<ShopStateCtrl>
	{
		public override void OnEnter(ShopStateCtrl state_ctrl)
		{
			if (!state_ctrl.end_get_data_ && state_ctrl.manage_shop_id_ != 0)
			{
				state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
			}
			else if (state_ctrl.shop_kind == ShopKind.Home)
			{
				GameSystem.instance.button_system.state = ButtonState.Normal;
			}
		}

		/// <summary>
		/// Switches to the product-list state before its single yield, so loading starts in the
		/// first coroutine step.
		/// </summary>
		private IEnumerator stateCoroutine(ShopStateCtrl state_ctrl)
		{
			state_ctrl.SetState<ShopGetProductListAPIState>();
			yield return null;
		}
	}
}
