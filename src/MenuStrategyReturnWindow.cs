/*
 * Confirmation popup that lists reward items. Start spawns the frame window sized from
 * window_position_. SetItemIcon with type 0 shows the return confirmation; with type 1 it switches
 * to the result buttons and reward text, and for a Retire result empties the list and shows the
 * all-lost text. Back closes with no_call_back_ for type 0 and with ok_call_back_ otherwise, while
 * the yes button always closes with ok_call_back_.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

public class MenuStrategyReturnWindow : PopupBase
{
	public WindowCallBack ok_call_back_;

	public WindowCallBack no_call_back_;

	[SerializeField]
	private Transform window_;

	[SerializeField]
	private UIScrollView scroll_;

	[SerializeField]
	private UIGrid grid_;

	[SerializeField]
	private Transform icon_;

	[SerializeField]
	private GameObject no_item_label_;

	[SerializeField]
	private GameObject normal_button_obj_;

	[SerializeField]
	private GameObject result_button_obj_;

	[SerializeField]
	private UILabel title_label_;

	[SerializeField]
	private UILabel detail_label_;

	[SerializeField]
	private Vector2 window_position_ = Vector2.zero;

	private PoolSystem system_;

	private int type_;

	private List<Transform> icon_trans_list_ = new List<Transform>();

	private void Start()
	{
		system_ = GameSystem.instance.pool_system;
		Transform transform = null;
		transform = system_.Spawn("Menu", window_, Vector3.zero, Quaternion.identity, base.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.GetComponent<MenuWindowBase>().SetSize((int)window_position_.x, (int)window_position_.y);
	}

	protected override void OnSpawned()
	{
		base.OnSpawned();
		Open();
	}

	protected override void OnDespawned()
	{
		base.OnDespawned();
	}

	protected override void OnBackKey()
	{
		base.OnBackKey();
		if (type_ == 0)
		{
			Close(no_call_back_);
		}
		else
		{
			Close(ok_call_back_);
		}
	}

	public void SetItemIcon(List<GetItemData> drop_list, int type = 0)
	{
		// Uses the pool from GameSystem directly, so it works even when called before Start sets
		// system_.
		PoolSystem pool_system = GameSystem.instance.pool_system;
		Transform transform = null;
		StrategyItemIcon strategyItemIcon = null;
		type_ = type;
		// The no-item label is shown by default and hidden only when there are items.
		no_item_label_.SetActive(value: true);
		if (drop_list.Count > 0)
		{
			no_item_label_.SetActive(value: false);
		}
		if (type == 1)
		{
			normal_button_obj_.SetActive(value: false);
			result_button_obj_.SetActive(value: true);
			title_label_.text = GameSystem.instance.text_manager.GetTextData("get_reward").text;
			if (drop_list.Count == 0)
			{
				detail_label_.text = string.Empty;
			}
			else
			{
				detail_label_.text = GameSystem.instance.text_manager.GetTextData("get_reward_text").text;
			}
			if (GameSystem.instance.data_system.speedrun_system.result_type_ == SpeedrunResultType.Retire)
			{
				title_label_.text = GameSystem.instance.text_manager.GetTextData("confirm_title").text;
				detail_label_.text = GameSystem.instance.text_manager.GetTextData("all_lose_reward").text;
				no_item_label_.SetActive(value: true);
				// The passed list itself is emptied, so the caller's list is empty afterwards and
				// no icons are spawned.
				drop_list.Clear();
			}
		}
		else
		{
			title_label_.text = GameSystem.instance.text_manager.GetTextData("return_window").text;
			detail_label_.text = GameSystem.instance.text_manager.GetTextData("confirm_reward").text;
		}
		// A pooled window used again gives its earlier icons back to the pool before the new ones are spawned.
		foreach (Transform icon in icon_trans_list_)
		{
			pool_system.Despawn("Menu", icon);
		}
		icon_trans_list_.Clear();
		foreach (GetItemData drop in drop_list)
		{
			transform = pool_system.Spawn("Menu", icon_, Vector3.zero, Quaternion.identity, grid_.transform);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			strategyItemIcon = transform.GetComponent<StrategyItemIcon>();
			strategyItemIcon.SetIcon(drop);
			icon_trans_list_.Add(transform);
		}
		grid_.Reposition();
		// The scroll view is reset after the grid is laid out so the list opens at its start.
		scroll_.ResetPosition();
	}

	public void PushYesButton()
	{
		Close(ok_call_back_);
	}
}
