using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

/// <summary>
/// The mailbox list: one plate a mail, in the holder's order (a gift plate for a mail with items, a
/// plain one otherwise), laid out again whenever the holder's list or its order changes. Tapping a
/// plate hands the mail's id to the state machine.
/// </summary>
public class MailListWindow : MenuPrefabBase
{
	/// <summary>
	/// A plate of the list.
	/// </summary>
	public interface IMailPrefabComponent
	{
		Vector2 prefab_size { get; }
		Action<int> on_click { get; set; }
		MenuDragScrollView drag_scroll_view { get; }
		void UpdateInformation(GiftData source, float response_recieved_time);
	}

	[SerializeField]
	private GiftMail gift_mail_prefab_ = null;		//!< アイテム付きメール
	[SerializeField]
	private JustMail just_mail_prefab_ = null;		//!< 通常メール
	[SerializeField]
	private Transform list_parent_ = null;			//!< 並べる親

	private List<Transform> plates_ = new List<Transform>();
	private int shown_data_version_ = 0;
	private int shown_order_version_ = -1;

	MailListHolder mail_holder { get { return (MenuMainBase.current_scene_main as MailboxMain).mail_list_holder; } }

	void Update()
	{
		MailListHolder holder = mail_holder;
		// Version 0 means no list has come yet.
		if (holder.list_data_version == 0) {
			return;
		}
		if (shown_data_version_ != holder.list_data_version || shown_order_version_ != holder.list_order_version) {
			shown_data_version_ = holder.list_data_version;
			shown_order_version_ = holder.list_order_version;
			ShowList(holder);
		}
	}

	void ShowList(MailListHolder holder)
	{
		PoolSystem pool_system = GameSystem.instance.pool_system;
		foreach (Transform plate in plates_) {
			pool_system.Despawn("Menu", plate, 0f);
		}
		plates_.Clear();

		float y = 0f;
		foreach (GiftData mail in holder.SortedMailList) {
			Transform prefab = mail.has_item ? gift_mail_prefab_.transform : just_mail_prefab_.transform;
			Transform plate = pool_system.Spawn("Menu", prefab, Vector3.zero, Quaternion.identity, list_parent_);
			IMailPrefabComponent component = plate.GetComponent<IMailPrefabComponent>();
			plate.localPosition = new Vector3(0f, y, 0f);
			plate.localScale = Vector3.one;
			y -= component.prefab_size.y;
			component.UpdateInformation(mail, holder.response_recieved_time_);
			component.on_click = OnClickMail;
			plates_.Add(plate);
		}
	}

	void OnClickMail(int mail_id)
	{
		NextState(mail_id.ToString());
	}
}
