/*
 * Shows one gift mail as a row in the mail list. Awake makes sure a MenuCommonIcon sits under
 * icon_parent_, and UpdateInformation then fills the subject, the expiry countdown, the item name
 * and the icon from a GiftData. The stored gift_id is what OnClickMail passes to on_click, so the
 * list window holding this row through IMailPrefabComponent learns which mail was tapped. Awake
 * must run before UpdateInformation, because the icon instance it sets up is used there.
 */
using System;
using UnityEngine;
using WebClient.Struct;

public class GiftMail : MonoBehaviour, MailListWindow.IMailPrefabComponent
{
	#region Prefab Referencees.
	[Header("プレハブ内参照.")]
	[SerializeField]
	private MenuDragScrollView dragger_;
	[SerializeField]
	private UIWidget size_reference_;
	[SerializeField]
	private UILabel subject_label_;
	[SerializeField]
	private UILabel expiration_label_;
	[SerializeField]
	private UILabel item_name_label_;
	[SerializeField]
	private MenuCountDown count_down_;
	[SerializeField]
	private GameObject icon_parent_;
	[SerializeField, Header("以下, リソース参照.")]
	private MenuCommonIcon common_icon_prefab_;
	#endregion
	
	public Vector2 prefab_size { get { return size_reference_.localSize; } }
	public Action<int> on_click
	{ get; set; }

	public MenuDragScrollView drag_scroll_view { get { return dragger_; } }
	
	private MenuCommonIcon common_icon_instance_;
	private PoolSystem pool_system { get { return GameSystem.instance.pool_system; } }
	/// <summary>
	/// Stays -1 until UpdateInformation runs, so a click before then reports -1.
	/// </summary>
	private int showing_mail_id_ = -1;

	void Awake()
	{
      // If the prefab already holds an icon under icon_parent_, that one is reused and no second
      // icon is created.
      common_icon_instance_ = icon_parent_.GetComponentInChildren<MenuCommonIcon>();
      if (common_icon_instance_ == null) {
          GameObject instance = Instantiate(common_icon_prefab_.gameObject) as GameObject;
          Transform t = instance.transform;
          // Local values set before SetParent with worldPositionStays false are kept, so the icon
          // sits at the parent's origin with unit scale.
          t.localPosition = Vector3.zero;
          t.localScale = Vector3.one;
          t.SetParent(icon_parent_.transform, false);
          common_icon_instance_ = instance.GetComponent<MenuCommonIcon>();
      }
	}

	public void UpdateInformation(GiftData source, float response_recieved_time)
	{
        showing_mail_id_ = source.gift_id;
        subject_label_.text = source.title;
        UpdateExpiration(source.is_expirable, source.receipt_period, response_recieved_time);
        // Requires item_info to hold at least one entry; only index 0 is shown, in both the labels
        // and the icon.
        UpdateItemLabels(source.item_info[0].id, source.item_info[0].cnt);
        common_icon_instance_.SetIcon(source.item_info[0].id, false);
	}
    
    void UpdateExpiration(bool expirable, int seconds_expire_in, float response_recieved_time)
    {
        // For mail that does not expire, the label is hidden and the countdown is never started.
        expiration_label_.enabled = expirable;
        if (expirable == true) {
            count_down_.SetStartCountDown(seconds_expire_in, response_recieved_time);
        }
    }

    void UpdateItemLabels(int item_id, int amount)
    {
      item_name_label_.text = Seven.GetName(item_id);
      var is_stackable = Seven.IsStackable(item_id);
        if (is_stackable == true) {
            // Only stackable items get an amount suffix; with N0 an amount of 1200 becomes
            // "×1,200個", with the group separator depending on the current culture.
            item_name_label_.text += string.Format("×{0:N0}{1}", amount, "個");
        }
    }

	void OnClickMail()
	{
		if (on_click != null)
			on_click(showing_mail_id_);
	}
}
