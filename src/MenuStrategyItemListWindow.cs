/*
 * Popup that lists item icons. Start spawns the sized frame window at depth 500 and opens it;
 * OnSpawned opens again and relays the grid when the popup comes back from the pool. SetItemIcon
 * picks the title and text for the list type and spawns one StrategyItemIcon per item into the
 * grid, keeping each transform. The back key closes the popup and then DeSpawnWindow returns those
 * icons and the popup itself to the "Menu" pool.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

public class MenuStrategyItemListWindow : PopupBase
{
	[SerializeField]
	private Transform window_trans_;

	[SerializeField]
	private UILabel title_label_;

	[SerializeField]
	private UILabel popup_label_;

	[SerializeField]
	private Transform icon_;

	[SerializeField]
	private UIGrid grid_;

	[SerializeField]
	private GameObject no_item_label_;

	[SerializeField]
	private Vector2 window_size_ = Vector2.zero;

	private GameSystem system_;

	private List<Transform> icon_list_ = new List<Transform>();

	private void Start()
	{
		Transform transform = null;
		MenuWindowBase menuWindowBase = null;
		system_ = GameSystem.instance;
		transform = system_.pool_system.Spawn("Menu", window_trans_, Vector3.zero, Quaternion.identity, base.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		menuWindowBase = transform.GetComponent<MenuWindowBase>();
		menuWindowBase.SetSize((int)window_size_.x, (int)window_size_.y);
		menuWindowBase.Depth(500);
		Open();
	}

	protected override void OnSpawned()
	{
		base.OnSpawned();
		Open();
		grid_.Reposition();
	}

	protected override void OnDespawned()
	{
		base.OnDespawned();
	}

	protected override void OnBackKey()
	{
		base.OnBackKey();
		Close(DeSpawnWindow);
	}

	public void SetItemIcon(ItemListWindowType type, List<GetItemData> drop_list)
	{
		// The list tracks only the icons spawned by this call.
		icon_list_.Clear();
		// SetItemIcon can run right after spawning, before Start has set system_.
		if (system_ == null)
		{
			system_ = GameSystem.instance;
		}
		if (type == ItemListWindowType.NowGet)
		{
			title_label_.text = system_.text_manager.GetTextData("menu_speedrun", "get_list").text;
			// With an empty NowGet list the explanatory text is blanked.
			if (drop_list.Count != 0)
			{
				popup_label_.text = system_.text_manager.GetTextData("menu_speedrun", "get_list_text").text;
			}
			else
			{
				popup_label_.text = string.Empty;
			}
		}
		else
		{
			title_label_.text = system_.text_manager.GetTextData("menu_speedrun", "reward_list").text;
			popup_label_.text = system_.text_manager.GetTextData("menu_speedrun", "reward_list_text").text;
		}
		PoolSystem pool_system = GameSystem.instance.pool_system;
		Transform transform = null;
		StrategyItemIcon strategyItemIcon = null;
		// The no-item label is only hidden here; with an empty list it keeps its current state.
		if (drop_list.Count > 0)
		{
			no_item_label_.SetActive(value: false);
		}
		foreach (GetItemData drop in drop_list)
		{
			transform = pool_system.Spawn("Menu", icon_, Vector3.zero, Quaternion.identity, grid_.transform);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			strategyItemIcon = transform.GetComponent<StrategyItemIcon>();
			strategyItemIcon.SetIcon(drop);
			icon_list_.Add(transform);
		}
		grid_.Reposition();
	}

	private void DeSpawnWindow()
	{
		foreach (Transform icon_ in icon_list_)
		{
			system_.pool_system.Despawn("Menu", icon_);
		}
		GameSystem.instance.pool_system.Despawn("Menu", base.transform);
	}
}
