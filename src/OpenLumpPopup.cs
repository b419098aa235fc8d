/*
 * Shows the result of opening all gifts at once in a recycled scrolling list. Initialize flattens
 * the server response into one list of ItemInfo, sizes the window for the filled or empty case,
 * and points the endless scroll at that list. The scroll then calls OnInitializeItem to fill
 * whichever recycled element is showing each index. OnSpawned must run before Initialize, because
 * it registers the element callbacks and finds the MailListHolder that SetTextKey reads when
 * nothing was received.
 */
using UnityEngine;
using SerializableDictionary;
using Common.UI;
using MailboxAPI;
using System.Collections.Generic;
using System.Linq;

public class OpenLumpPopup : PopupBase {
    [SerializeField] private GiftItemIcon icon_prefab_;
    [SerializeField] private UIScrollView scroll_view_;
    [SerializeField] private EndlessScroll container_;
    [SerializeField] private EndlessScrollElementController element_controller_;
    [SerializeField] private LocalizeUILabel recieve_result_text_;
    [SerializeField] private string text_key_recieved_;
    [SerializeField] private string text_key_specific_gifts_received_;
    [SerializeField] private string text_key_no_gift_;
    [SerializeField] private string text_key_full_inventory_;
    // アイテムリストは無限ループで使いまわすのでプレハブを生成しない
    [SerializeField, Header("無限ループで使いまわすプレハブの数")]
    private int number_of_list_prefab_;
    private List<Transform> spawned_children_;
    private List<WebClient.Struct.ItemInfo> recieved_item_list_;

    [SerializeField] private MenuWindowBase menu_window_;
    [SerializeField] private Vector2 size_when_recieved_;
    [SerializeField] private Vector2 size_when_no_gift_;

    private MailListHolder manager_;

    public void Initialize(WebClient.API.gift.getAllResponse response) {
        // 中身をまとめる
        var sums =
            from info in response.item_info
            where Seven.IsStackable(info.id)
            group info by info.id
            into grouped
            select new WebClient.Struct.ItemInfo {
                id = grouped.Key,
                cnt = grouped.Sum(info => info.cnt)
            };
        // 個数がないもの
        var children = response.item_info.Where(info => !Seven.IsStackable(info.id));
        var memorias = response.memoria_info.Select(memoria => memoria.memoria_data.ToItemInfo());
        var summons = response.summon_info.Select(summon => summon.ToItemInfo());
        // item_info をちょうどいい具合に整形する
        recieved_item_list_ = sums.Concat(children).Concat(memorias).Concat(summons).ToList();

        menu_window_.SetSize(
            (int)(recieved_item_list_.Count > 0 ? size_when_recieved_.x : size_when_no_gift_.x),
            (int)(recieved_item_list_.Count > 0 ? size_when_recieved_.y : size_when_no_gift_.y)
        );
        // The scroll bar is hidden when there is nothing to scroll.
        scroll_view_.verticalScrollBar.gameObject.SetActive(recieved_item_list_.Count > 0);

        if (recieved_item_list_.Count > 0) {
            // Tells the endless scroll there are exactly Count indices to show, then jumps to
            // index 0 so the list starts at the first entry.
            element_controller_.SetRange(0, recieved_item_list_.Count);
            container_.WarpTo(0);
        } else {
            // With no items the list is empty, so the result label is moved down to sit in the
            // smaller no-gift window instead.
            recieve_result_text_.gameObject.transform.localPosition = new Vector3(0.0f, -130.0f, 0.0f);
        }

        SetTextKey();
    }
    protected override void OnSpawned() {
        base.OnSpawned();

        // Registers the fill and spawn callbacks, which the endless scroll uses for every recycled
        // element.
        element_controller_.Initialize(OnInitializeItem, OnSpawnElement, string.Empty);

        // manager_ comes from a parent MailListHolder, so the popup has to be spawned under one.
        manager_ = this.GetComponentInParent<MailListHolder>();
    }
    void OnSpawnElement(GameObject spawned) {
        // Reuses an existing UIDragScrollView or adds one, and points it at this scroll view so
        // that dragging on an item scrolls the list.
        UIDragScrollView drag = spawned.GetComponent<UIDragScrollView>() ??
            spawned.gameObject.AddComponent<UIDragScrollView>();
        drag.scrollView = scroll_view_;
    }
    protected override void OnDespawned() {
        base.OnDespawned();

        element_controller_.Clear();
    }

    // 無限ループで使いまわしたい時に，表示に合わせてオブジェクトの中身を変更する
    void OnInitializeItem(GameObject target, int object_index, int real_index) {

        // Indices outside the current list, or a call before Initialize has built the list, leave
        // the recycled object unchanged.
        if (recieved_item_list_ == null || real_index < 0 || real_index >= recieved_item_list_.Count) { return; }

        var item = recieved_item_list_[real_index];
        // object_index is the recycled object's slot and is not needed here; only real_index picks
        // the data.
        target.GetComponent<GiftItemIcon>().Initialize(item.id, item.cnt, Seven.IsStackable(item.id));
    }

    void OnPushClose() {
        base.Close();
    }

    protected override void OnBackKey()
    {
        OnPushClose();
    }

    /// <summary>
    /// Picks the label key. If anything came back, the received key is used. Otherwise it checks
    /// the holder's sorted mail list: the specific-gifts key is used if that list is not empty, and
    /// the no-gift key if it is.
    /// </summary>
    void SetTextKey() {
        if (recieved_item_list_.Count > 0)
        {
            recieve_result_text_.Key = text_key_recieved_;
        }
        else
        {
            if (manager_.SortedMailList.Count != 0)
            {
                recieve_result_text_.Key = text_key_specific_gifts_received_;
            }
            else
            {
                recieve_result_text_.Key = text_key_no_gift_;

            }
        }
    }
}
