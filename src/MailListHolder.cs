/*
 * Holds the downloaded mail list and builds the order it is shown in. SetMailListSource splits the
 * mails into unread and read, each ordered by gift_id, sets the lump-receive flags and increments
 * list_data_version. Changing the sort key or the direction increments list_order_version instead,
 * so users can compare the two versions to tell a new list from a new order. Start waits for the
 * first data and for the sound effects to load, then stops the loading tips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebClient.Struct;
using static GameDefine;

public class MailListHolder : MonoBehaviour
{
	public enum MailSortKey
	{
		DontSort,
		Expiration,
	}

	#region Inspector Parameters.
	[SerializeField, Header("初回表示のソートキー.")]
	private MailSortKey prioritized_sort_key_ = MailSortKey.DontSort;
	[SerializeField, Header("初回表示の順番.")]
	private bool order_by_descend_ = false;
	#endregion

	[SerializeField]
	private int mail_request_unit_ = 100;
	public int mail_request_unit { get { return mail_request_unit_; } }
	public int list_data_version { get; private set; }
	public int list_order_version { get; private set; }
	public float response_recieved_time_ { get; set; }
	List<GiftData> unsorted_mails;
	IEnumerable<GiftData> downloaded_unread_mails_ = null;
    IEnumerable<GiftData> downloaded_read_mails_ = null;

	/// <summary>
	/// Item kinds that do not count toward any_items_in_lump.
	/// </summary>
	List<GameDefine.ITEM_KIND> cant_receive_kinds_in_lump = new List<ITEM_KIND>()
	{
		ITEM_KIND.ITEM_KIND_TICKET,
		ITEM_KIND.ITEM_KIND_ARENA,
		ITEM_KIND.ITEM_KIND_STAMINA,
		ITEM_KIND.ITEM_KIND_SHOP_ONLY,
        ITEM_KIND.ITEM_KIND_SELECT_TICKET,
	};

    Dictionary<MailSortKey, Func<GiftData, int>>
	sort_key_selectors = new Dictionary<MailSortKey, Func<GiftData, int>>()
	{
		{MailSortKey.DontSort, null},
		{MailSortKey.Expiration, mail => mail.is_expirable ? mail.receipt_period : int.MaxValue},
	};
    
    public void SetMailListSource(IEnumerable<GiftData> new_mails)
    {
        unsorted_mails = new_mails.ToList();
        // These Where/OrderBy queries are deferred and run again over new_mails each time the
        // sorted list is built, so new_mails must not change after this call.
        downloaded_unread_mails_ = new_mails
            .Where(mail => mail.is_new)
            .OrderBy(mail => mail.gift_id);

        downloaded_read_mails_ =  new_mails
            .Where(mail => !mail.is_new)
            .OrderBy(mail => mail.gift_id);

		List<int> unread_item_ids = downloaded_unread_mails_
			.SelectMany(gift => gift.item_info)
			.Select(item_info => item_info.id)
			.ToList();

		// Counts the items in unread mail, not the mails, so unread mail with an empty item_info
		// leaves this false.
		any_unread_gift = unread_item_ids.Count > 0;

		// True when at least one unread item is of a kind missing from cant_receive_kinds_in_lump.
		any_items_in_lump = unread_item_ids
			.Any(id => !cant_receive_kinds_in_lump.Contains(Seven.GetItemKind(id)));

        ++list_data_version;
        GameSystem.instance.button_system.back_key.enabled = true;
    }

	public bool any_items_in_lump { get; private set; }

	public bool any_unread_gift { get; private set; }

	public List<GiftData> SortedMailList 
	{
		get {
            // Returns null until SetMailListSource has run at least once.
            if (downloaded_unread_mails_ == null) {
                Debug.LogWarning("mail list hasn't been loaded yet.");
                return null;
            }
            return MakeSortedMailList();
        }
	}

    public List<GiftData> UnsortedMailList 
    {
        get {
            // Returns a copy, so callers cannot change the held list.
            return unsorted_mails == null ? null : new List<GiftData>(unsorted_mails);
        }
    }

	public MailSortKey prioritized_sort_key {
		get { return prioritized_sort_key_; }
		set { prioritized_sort_key_ = value; ++list_order_version; }
	}

	public bool order_by_descend {
		get { return order_by_descend_; }
		set { order_by_descend_ = value; ++list_order_version; }
	}

	protected List<GiftData> MakeSortedMailList()
	{
        var unreads = downloaded_unread_mails_;
        var reads = downloaded_read_mails_;
		if (prioritized_sort_key_ != MailSortKey.DontSort) {
            // OrderBy is stable, so mails with equal keys keep their gift_id order.
            unreads = unreads.OrderBy(sort_key_selectors[prioritized_sort_key_]);
			reads = reads.OrderBy(sort_key_selectors[prioritized_sort_key_]);
		}

		// Each group is reversed on its own, so unread mail stays ahead of read mail even in
		// descending order.
		if (order_by_descend) {
			unreads = unreads.Reverse();
			reads = reads.Reverse();
		}

		return unreads.Concat(reads).ToList();
	}

    void Awake()
    {
        // A version of 0 means no list has arrived yet, and Start waits on it.
        list_data_version = 0; 
        list_order_version = 0;
    }

    IEnumerator Start()
    {
        while (list_data_version == 0) {
            yield return null;
        }
        // Assumes the current scene is a MailboxMain.
        var scene_main = MenuMainBase.current_scene_main as MailboxMain;
        while (!scene_main.is_se_loaded)
            yield return null;
        GameSystem.instance.loading_tips_ctrl.stop();
    }
}
