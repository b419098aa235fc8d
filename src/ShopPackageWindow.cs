/*
 * Shows one shop package in a popup: its name, sale period and purchase limit, a main icon, a row
 * for each item it contains, and the price paid in gems or in another item. SetPackageData fills
 * all of this, then starts OpenWindow, which keeps re-laying out the grid and scroll view until
 * the window reports it is open. BuyPackage turns buttons off and passes the package to
 * buy_call_back_. BuySuccess and BuyFailure close the popup, wait until it is closed, hide the
 * content rows and return the window to the "Shop" pool. The back key instead runs CloseWindow,
 * which calls cancel_call_back_ and despawns the rows and the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient.Struct;

public class ShopPackageWindow : PopupBase 
{
	[SerializeField]
	private Transform common_icon_ = null;
	[SerializeField]
	private UILabel package_name_label_ = null;
	[SerializeField]
	private UILabel package_limit_label_ = null;
	[SerializeField]
	private Transform package_sprite_parent_ = null;
	[SerializeField]
	private Transform contents_prefab_ = null;
	[SerializeField]
	private Transform package_list_parent_ = null;
	[SerializeField]
	private UILabel pay_count_label_ = null;
	[SerializeField]
	private GameObject pay_gem_object_ = null;
	[SerializeField]
	private MenuCommonIcon pay_icon_ = null;
	[SerializeField]
	private UIScrollView scroll_ = null;
	[SerializeField]
	private UIGrid grid_ = null;
	[SerializeField]
	private Transform item_icon_out_prefab_ = null;

	public System.Action<ShopItemData> buy_call_back_ = null;
	public System.Action cancel_call_back_ = null;
	ShopItemData item_data_ = null;
	/// <summary>
	/// The main icon is spawned on the first SetPackageData call and then reused, so only its
	/// sprite changes on later calls.
	/// </summary>
	Transform package_icon = null;
	MenuCommonIcon package_icon_sprite = null;
	/// <summary>
	/// Holds the content rows spawned by SetPackageData until CloseWindow returns them to the pool.
	/// </summary>
	List<Transform> trans_list = new List<Transform>();
	
	protected override void OnBackKey() 
	{
		base.OnBackKey();
		Close(CloseWindow);
	}

	public void SetPackageData(ShopItemData data)
	{
		item_data_ = data;
		Transform t = null;
		PoolSystem pool = GameSystem.instance.pool_system;
		TextManager text_manager = GameSystem.instance.text_manager;
		string start_time = Seven.ConvertUnixTimeToDate(data.start_time);
		string end_time = Seven.ConvertUnixTimeToDate(data.end_time);
		string format = text_manager.GetTextData("package_period").text;

		// Index 0 of item_id is the package itself, and its name and icon come from it; entries
		// from index 1 are the contents, each paired with count at the same index.
		package_name_label_.text = Seven.GetName(data.item_id[0]);
		// The format receives the start date as {0}, the end date as {1} and limit_max_pay_count
		// as {2}.
		package_limit_label_.text = string.Format(format, start_time, end_time, data.limit_max_pay_count);

		if (package_icon == null) {
			Transform tmp = null;
			tmp  = pool.Spawn("Shop", common_icon_, Vector3.zero, Quaternion.identity, package_sprite_parent_);
			tmp.localPosition = Vector3.zero;
			tmp.localScale    = Vector3.one;
	
			package_icon = tmp;
			package_icon_sprite = tmp.GetComponent<MenuCommonIcon>();
		}
		
		if (package_icon_sprite != null) {
			package_icon_sprite.SetIcon(item_data_.item_id[0]);
		}
		
		// Starts at 1 to skip the package entry. For example, four item ids give three rows at
		// local y -1, -2 and -3 before the grid repositions them.
		for (int i = 1; i < data.item_id.Count; i++) 
		{
			t = pool.Spawn("Shop", contents_prefab_, Vector3.zero, Quaternion.identity, package_list_parent_);
			t.localPosition = new Vector3(0.0f, -i * 1.0f, 0f);
			t.localScale    = Vector3.one;
			trans_list.Add(t);
			t.GetComponent<ShopPackageItem>().SetData(data.item_id[i], data.count[i]);
		}

		pay_count_label_.text = data.pay_count.ToString();
		pay_gem_object_.SetActive(false);

		// A pay_item_id of 0 means the price is in gems; any other id shows that item's icon next
		// to the count.
		if (data.pay_item_id == 0) 
		{
			pay_gem_object_.SetActive(true);
			pay_icon_.gameObject.SetActive(false);
		}
		else
		{
			pay_gem_object_.SetActive(false);
			pay_icon_.gameObject.SetActive(true);
			pay_icon_.SetIcon(data.pay_item_id);
		}

		grid_.Reposition();

		StartCoroutine(OpenWindow());
	}

	/// <summary>
	/// is_open comes from the base popup, so the layout is refreshed on every frame until it is
	/// true, and once more a frame later to catch the final size.
	/// </summary>
	public virtual IEnumerator OpenWindow()
	{
		Open();
		while(true)
		{
			scroll_.ResetPosition();
			grid_.Reposition();

			if(is_open)
				break;
			yield return null;
		}

		yield return null;

		scroll_.ResetPosition();
		grid_.Reposition();
	}

	private void CloseWindow()
	{
		GameSystem system = GameSystem.instance;
		if(cancel_call_back_ != null)
			cancel_call_back_();
		// Each row is reparented under item_icon_out_prefab_ before despawning; the list is then
		// cleared so the next SetPackageData starts with no rows.
		for (int i = trans_list.Count; i > 0; i--) {
			trans_list[i - 1].SetParent(item_icon_out_prefab_);
			system.pool_system.Despawn("Shop", trans_list[i - 1]);
		}
		trans_list.Clear();
		system.pool_system.Despawn("Shop", transform);
	}

	public void BuySuccess()
	{
		StartCoroutine(SuccessAnimation());
	}

	IEnumerator SuccessAnimation()
	{
		Close();
		while(true)
		{
			if(!is_open)
				break;

			yield return null;
		}

		// The rows are not despawned here: they are moved under the window and hidden, so they go
		// back to the pool together with it.
		foreach (Transform trans in trans_list) {
			trans.SetParent(transform);
			trans.gameObject.SetActive(false);
		}
			
		GameSystem.instance.button_system.state = ButtonState.Window;
		buy_call_back_(item_data_);
		GameSystem.instance.pool_system.Despawn("Shop", transform);
	}

	public IEnumerator BuyFailure()
	{
		// Runs FailureAnimation to completion before despawning the window.
		yield return FailureAnimation();
		GameSystem.instance.pool_system.Despawn("Shop", transform);
		yield return null;
	}

	public IEnumerator FailureAnimation()
	{
		Close();
		while(true)
		{
			if(!is_open)
				break;

			yield return null;
		}

		foreach (Transform trans in trans_list) {
			trans.SetParent(transform);
			trans.gameObject.SetActive(false);
		}
	}

	public void BuyPackage()
	{
		if(buy_call_back_ != null)
		{
			// Buttons stay off while the purchase is pending.
			GameSystem.instance.button_system.state = ButtonState.Off;
			buy_call_back_(item_data_);
		}
	}
}
