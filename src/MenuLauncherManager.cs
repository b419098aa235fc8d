/*
 * Builds the home screen launcher. It spawns one pooled button per entry in
 * menu_system_.launcher_info and then, through a coroutine, requests the package list and spawns
 * package icons in the slots that follow the buttons. Play and reverse animations run across every
 * icon, and is_anim_end turns true once all of them report that they have ended. Pressing a
 * package icon opens a single shared HomePackage window and fills it from the HomePackageData
 * cache, or from a request the first time. After a purchase the remaining count drops, the icon is
 * removed at zero, and the gift badge is refreshed. SetLaucherData must run first, because it
 * assigns menu_system_ and pool_.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient;
using WebClient.Struct;
using System;
using WebClient.API.ShopItemAPI.ShopItemAPI;
using WebClient.API.gift;

public class MenuLauncherManager : MonoBehaviour
{
	private HomeMain main_ = null;
	private MenuSystem menu_system_ = null;
	private PoolSystem pool_ = null;

	System.Action<string> call_back_ = null;
	private bool is_spawn_ = false;
	private bool is_anim_end_ = false;
	public bool get_package_end = false;
	/// <summary>
	/// This is the number of launcher buttons spawned. Package icons continue the slot index from
	/// this value.
	/// </summary>
	int icon_count_ = 0;

	/// <summary>
	/// This flag is true once the window has been initialised with SetPackageData. After that,
	/// SetWindowData is used instead.
	/// </summary>
	private bool package_first_open = false;

	/// <summary>
	/// This flag is true once the package window has been spawned, so that it is spawned only once
	/// and then reused.
	/// </summary>
	private bool first_open_package_ = false;
	private HomePackage package_window_ = null;
	[SerializeField]
	private Transform package_window_trans_;

	private getPackageListFromHomeAPI getPackageListFromHomeAPI_ = new getPackageListFromHomeAPI();

	private List<HomeUIButton> launcher_event_list_ = new List<HomeUIButton>();
	private List<HomePackageIcon> package_event_list_ = new List<HomePackageIcon>();
	/// <summary>
	/// Launcher buttons are keyed by slot index and package icons by package_id. Dictionary.Add
	/// throws on a key that is already present, so the two sets of keys must not overlap.
	/// </summary>
	private Dictionary<int, MenuMoveAnimation> animation_list_ = new Dictionary<int, MenuMoveAnimation>();
	private HomePackageData package_data_ = new HomePackageData();

	//シーン上に設置してあるobj
	private List<BoxCollider> collider_list_ = new List<BoxCollider>();
	private List<BoxCollider> package_collider_list_ = new List<BoxCollider>();
	private List<Transform> package_launcher_list_ = new List<Transform>();
	#region PART
	/// <summary>
	/// Holds the animation start, end and axis for one slot, passed to SetParam. For a package icon
	/// placed without animation, param_end_ becomes the x position.
	/// </summary>
	[System.Serializable]
	private class anim_param_
	{
		public float param_start_ = 0.0f;
		public float param_end_ = 0.0f;
		public int axis_ = 0;
	}

	[SerializeField]
	private List<Transform> spawn_obj_ = new List<Transform>();
	[SerializeField]
	private List<Transform> launcher_list_ = new List<Transform>();
	[SerializeField]
	private List<string> launcher_button_name_ = new List<string>();
	/// <summary>
	/// Indexed by slot for both launcher buttons and package icons, so this list needs as many
	/// entries as there are buttons and packages combined. The same holds for anim_param_list_.
	/// </summary>
	[SerializeField]
	private List<Vector3> launcher_position_ = new List<Vector3>();
	[SerializeField]
	private List<Anchor> launcher_anchor_ = new List<Anchor>();
	[SerializeField]
	private List<anim_param_> anim_param_list_ = new List<anim_param_>();
	#endregion


	public void SetLaucherData(System.Action<string> call_back = null)
	{
		Reset();
		menu_system_ = GameSystem.instance.data_system.menu_system;
		pool_ = GameSystem.instance.pool_system;
		call_back_ = call_back;
		is_spawn_ = false;
		collider_list_.Clear();

		icon_count_ = 0;

		//ランチャー表示
		foreach (var launcher_info in menu_system_.launcher_info)
		{
			Transform obj = null;
			// Slots 0 to 3 use the Long prefab, slot 4 the Middle prefab, and slots 5 to 8 the
			// Short prefab. No other slot sets obj.
			switch (icon_count_)
			{
				case 0:
					obj = spawn_obj_[((int)SpawnObjectType.Long)];
					break;
				case 1:
					obj = spawn_obj_[((int)SpawnObjectType.Long)];
					break;
				case 2:
					obj = spawn_obj_[((int)SpawnObjectType.Long)];
					break;
				case 3:
					obj = spawn_obj_[((int)SpawnObjectType.Long)];
					break;
				case 4:
					obj = spawn_obj_[((int)SpawnObjectType.Middle)];
					break;

				case 7:
					obj = spawn_obj_[((int)SpawnObjectType.Short)];
					break;
				case 6:
					obj = spawn_obj_[((int)SpawnObjectType.Short)];
					break;
				case 5:
					obj = spawn_obj_[((int)SpawnObjectType.Short)];
					break;
				case 8:
					obj = spawn_obj_[((int)SpawnObjectType.Short)];
					break;
			}

			var anchor = main.prefab_manager_.GetAnchor(launcher_anchor_[icon_count_]);
			Transform trans = pool_.Spawn("Menu", obj, Vector3.zero,
				Quaternion.identity, anchor);

			trans.name = launcher_button_name_[icon_count_];
			trans.localPosition = launcher_position_[icon_count_];
			trans.localScale = Vector3.one;

			HomeUIButton icon = trans.GetComponent<HomeUIButton>();
			icon.SetLauncherData(launcher_info, icon_count_, PushLancher);
			icon.anim_.SetParam(anim_param_list_[icon_count_].param_start_,
				anim_param_list_[icon_count_].param_end_, anim_param_list_[icon_count_].axis_);
			BoxCollider collider = trans.GetComponentInChildren<BoxCollider>();
			collider_list_.Add(collider);
			launcher_list_.Add(trans);
			launcher_event_list_.Add(icon);

			animation_list_.Add(icon_count_, icon.anim_);
			icon_count_++;
		}

		//パッケージ表示
		StartCoroutine(PackageRequest());

		// This flag covers the launcher buttons only. Package icons arrive later and signal
		// get_package_end instead.
		is_spawn_ = true;
	}

	//リクエスト用
	private IEnumerator PackageRequest()
	{
		GameSystem.instance.loading.play();
		// Cleared before the request so that no entries from an earlier call remain.
		menu_system_.package_info.Clear();
		getPackageListFromHomeAPI_.Request();
		// Polls the request once per frame until it reports that it has ended, with the loading
		// indicator shown the whole time.
		while (true)
		{
			if (getPackageListFromHomeAPI_.is_end == true)
				break;
			yield return null;
		}

		GameSystem.instance.loading.end();
		CreatePackageIcon(false);
	}

	public void CreatePackageIcon(bool reset)
	{
		HomePackageIcon homePackageIcon = null;

		// Example: with 9 launcher buttons, the first package icon takes slot 9 and uses
		// launcher_position_[9] and anim_param_list_[9].
		int icon_count = icon_count_;
		foreach (var info in menu_system_.package_info)
		{
			Transform trans = pool_.Spawn("Menu", spawn_obj_[((int)SpawnObjectType.Package)], Vector3.zero,
				Quaternion.identity, main.prefab_manager_.GetAnchor(Anchor.TopLeft));
			trans.localPosition = launcher_position_[icon_count];
			trans.localScale = Vector3.one;
			homePackageIcon = trans.GetComponent<HomePackageIcon>();
			homePackageIcon.SetPackageData(info, PushPackage, icon_count);
			homePackageIcon.anim.SetParam(anim_param_list_[icon_count].param_start_,
				 anim_param_list_[icon_count].param_end_, anim_param_list_[icon_count].axis_);

			BoxCollider box = homePackageIcon.box_collider;
			package_collider_list_.Add(box);
			package_launcher_list_.Add(trans);
			package_event_list_.Add(homePackageIcon);

			animation_list_.Add(homePackageIcon.info_.package_id, homePackageIcon.anim);
			//アニメーションしないときに
			if (reset == true)
			{
				trans.localPosition = new Vector3(anim_param_list_[icon_count].param_end_, launcher_position_[icon_count].y, launcher_position_[icon_count].z);
			}
			icon_count++;
		}
		get_package_end = true;
	}

	public void LauncherPlayAnimation()
	{
		is_anim_end_ = false;
		foreach (var animation in animation_list_)
		{
			animation.Value.play();
		}

		StartCoroutine(WaitAnimation());
	}

	/// <summary>
	/// アニメーション
	/// </summary>
	public void LauncherReverseAnimation()
	{
		is_anim_end_ = false;
		foreach (var animation in animation_list_)
		{
			animation.Value.reverse();
		}

		StartCoroutine(WaitAnimation());
	}

	private IEnumerator WaitAnimation()
	{
		// Counts the ended animations each frame and stops once all of them have ended. An empty
		// dictionary gives 0 == 0 and finishes on the first pass.
		while (true)
		{
			int count = 0;
			foreach (var animation in animation_list_)
			{
				if (animation.Value.isEnd() == true)
				{
					count++;
				}
			}
			if (count == animation_list_.Count)
			{
				break;
			}
			count = 0;
			yield return null;
		}
		is_anim_end_ = true;
	}

	public void PushLancher(int launcher_type, int is_open)
	{
		// A launcher type matched by no case passes an empty string to the callback.
		string window_name = string.Empty;

		switch (launcher_type)
		{
			case ((int)LauncherButtonType.Member):
				window_name = "HomeMemberIcon";
				break;
			case ((int)LauncherButtonType.Gasha):
				window_name = "HomeGashaIcon";
				break;
			case ((int)LauncherButtonType.Memory):
				window_name = "HomeMemoriaIcon";
				break;
			case ((int)LauncherButtonType.Arena):
				window_name = "HomeArenaIcon";
				break;
			case ((int)LauncherButtonType.Mission):
				window_name = "HomeMissionIcon";
				break;
			case ((int)LauncherButtonType.Gift):
				window_name = "HomeGiftIcon";
				break;
			case ((int)LauncherButtonType.Challenge):
				window_name = "HomeChallengeIcon";
				break;
			case ((int)LauncherButtonType.Shop):
				window_name = "HomeShopIcon";
				break;
			case ((int)LauncherButtonType.Schedule):
				window_name = "HomeScheduleIcon";
				menu_system_.show_schedule = true;
				break;
		}

		if (call_back_ != null)
		{
			call_back_(window_name);
		}
	}



	/// <summary>
	/// パッケージ購入画面を表示
	/// </summary>
	/// <param name="package_id">Package identifier.</param>
	public void PushPackage(int package_id)
	{
		//first_open_package_：一度でも開けたかどうか
		if (first_open_package_ == false)
		{
			PoolSystem pool = GameSystem.instance.pool_system;
			Transform trans = null;
			trans = pool.Spawn("Shop", package_window_trans_, Vector3.zero,
				Quaternion.identity, main.prefab_manager_.GetAnchor(Anchor.Centor));
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;

			package_window_ = trans.GetComponent<HomePackage>();
			first_open_package_ = true;
		}

		// True only when the package has not yet been cached. GetPackage then caches it, so later
		// presses skip the request.
		if (package_data_.CheckNeedStartAPI(package_id) == true)
		{
			//初めてそのまパッケージを開いたとき	
			//最初にブロック　リクエストしてデータを持ってくる
			getPackageInfoAPI API = new getPackageInfoAPI();
			API.Request(package_id);

			StartCoroutine(GetPackage(package_id, API));
		}
		else
		{
			ShopItemData item_data = package_data_.ReturnNeedData(package_id);
			// Assigned on every open, so the callback added after a purchase always points at this
			// manager.
			package_window_.call_back = CheckNeedPackageIcon;
			//初めてパッケージ開いたかどうか
			if (package_first_open == false)
			{
				package_first_open = true;
				package_window_.init_call_back = ResetPackageIcon;
				package_window_.SetPackageData(item_data, package_id);
			}
			else
			{
				package_window_.SetWindowData(item_data, package_id);
			}
		}

	}

	private IEnumerator GetPackage(int package_id, getPackageInfoAPI API)
	{
		while (true)
		{
			if (API.is_end == true)
				break;
			yield return null;
		}

		// The data is cached before the window shows it, so the next press of this package reads
		// from the cache.
		package_data_.SetData(package_id, API.item_data);
		package_window_.call_back = CheckNeedPackageIcon;
		//初めてパッケージ開いたかどうか
		if (package_first_open == false)
		{
			package_first_open = true;
			package_window_.init_call_back = ResetPackageIcon;
			package_window_.SetPackageData(API.item_data, package_id);
		}
		else
		{
			package_window_.SetWindowData(API.item_data, package_id);
		}
	}

	public void CheckNeedPackageIcon(ShopItemData data)
	{
		//一回でも購入したら購入回数を減らす
		package_data_.DownPayCount(data);
		//残りの数が０だったら
		if (data.limit_max_pay_count <= 0)
		{
			// ReturnPackageId gives 0 when the item is not cached.
			int package_id = package_data_.ReturnPackageId(data);
			//０だったら、同じパッケージidが見つかって
			for (int i = 0; i < package_event_list_.Count; i++)
			{
				if (package_event_list_[i].info_.package_id == package_id)
				{
					// Each removal clears the icon from the pool and from all four collections, so
					// that SetCollider, the animations and later rebuilds no longer touch it.
					GameSystem.instance.pool_system.Despawn("Menu", package_event_list_[i].transform);
					package_launcher_list_.Remove(package_event_list_[i].transform);
					package_collider_list_.Remove(package_event_list_[i].box_collider);
					animation_list_.Remove(package_event_list_[i].info_.package_id);
					package_event_list_.RemoveAt(i);
				}
			}
		}
		getCountAPI API = new getCountAPI();
		API.on_succeeded += EndResetBadge;  //メール、プレゼントの取得
		API.Request();

		// Button input is set back to Normal here, without waiting for the badge count request to
		// finish.
		GameSystem.instance.button_system.state = ButtonState.Normal;

	}
	
	public void EndResetBadge(getCountResponse res)
	{
		// Relies on the launcher button whose slot equals the Gift enum value being the gift
		// button.
		launcher_event_list_[(int)LauncherButtonType.Gift].ResetBadgeCount(res.gift_count + res.mail_count);
	}
	public void ResetPackageIcon(int package_id)
	{
		StartCoroutine(ResetPackageCoroutine(package_id));
	}
	private IEnumerator ResetPackageCoroutine(int package_id)
	{
		Debug.Log("ResetPackageCoroutine()");
		// Runs after the package window's init callback. It fetches the package list again, tears
		// down every package icon, and rebuilds them in place without animation.
		getPackageListFromHomeAPI settled_info = new getPackageListFromHomeAPI();
		settled_info.Request();
		while (true)
		{
			if (settled_info.is_end == true)
				break;
			yield return null;
		}
		package_collider_list_.Clear();
		foreach (var icon in package_event_list_)
		{
			// The package keys are removed from animation_list_ before package_event_list_ is
			// cleared, because the keys are read from the icons themselves.
			animation_list_.Remove(icon.info_.package_id);
		}
		package_event_list_.Clear();
		// package_launcher_list_ is cleared after the despawn, so it only holds icons added by
		// CreatePackageIcon.
		foreach (var trans in package_launcher_list_)
		{
			pool_.Despawn("Menu", trans);
		}
		package_launcher_list_.Clear();
		CreatePackageIcon(true);
		getProductListAPI API = new getProductListAPI();
		API.manage_shop_id = 170500002;
		API.Request();
		while (true)
		{
			if (API.is_end == true)
				break;
			yield return null;
		}
		ShopItemData item_data = null;
		// If several items match, the last one wins.
		foreach (var data in API.item_data)
		{
			if (data.sale_item_id == package_id)
			{
				item_data = data;
			}
		}
		PackageInfo reset_data = null;
		reset_data = menu_system_.package_info.Find(info => info.package_id == package_id);
		// Only a package that is still listed and still sold is cached again and shown. Otherwise
		// the window is left as it is and button input is restored.
		if (reset_data != null && item_data != null)
		{
			package_data_.SetData(package_id, item_data);
			package_window_.SetWindowData(item_data, package_id);
		}
		else
		{
			GameSystem.instance.button_system.state = ButtonState.Normal;
		}
	}

	/// <summary>
	/// Toggles both launcher button and package icon colliders, for example to block taps while
	/// another window is open.
	/// </summary>
	public void SetCollider(bool value)
	{
		foreach (var collider in collider_list_)
		{
			collider.enabled = value;
		}
		foreach (var collider in package_collider_list_)
		{
			collider.enabled = value;
		}
	}

	/// <summary>
	/// Resolved lazily and cached. It is null when the current scene main is not a HomeMain.
	/// </summary>
	private HomeMain main
	{
		get
		{
			if (main_ == null)
			{
				main_ = MenuMainBase.current_scene_main as HomeMain;
			}
			return main_;
		}
	}

	public bool is_spawn
	{
		get { return is_spawn_; }
	}


	public bool is_anim_end
	{
		get { return is_anim_end_; }
		set { is_anim_end_ = value; }
	}

	/// <summary>
	/// Despawns launcher buttons and package icons and empties every list except collider_list_,
	/// which SetLaucherData clears itself.
	/// </summary>
	private void Reset()
	{

		foreach (var trans in launcher_list_)
		{
			pool_.Despawn("Menu", trans);
		}
		launcher_list_.Clear();

		foreach (var trans in package_launcher_list_)
		{
			pool_.Despawn("Menu", trans);
		}
		package_launcher_list_.Clear();
		animation_list_.Clear();
		launcher_event_list_.Clear();
		package_event_list_.Clear();
		package_collider_list_.Clear();
	}
}
