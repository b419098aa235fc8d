/*
 * Manages a pooled shop window. On Start it spawns the window body and, in the Menu_Shop scene, a
 * row of hidden possession-amount displays. SetShopData spawns one sale list per ShopInfo, wires
 * the tab manager to this class's callbacks and opens the window once. SetShop shows the chosen
 * tab's list, requests its sale data and then fills the displays with the distinct pay items used.
 * Purchase, fetch and failure results flow back through BuyEnd, EndGetData and FailureShop to the
 * owner.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using WebClient.Struct;
using System.Linq;

public class ShopWindowManager : MonoBehaviour
{
    public Action<int> call_back_;
    public Action fade_call_back_;
    private List<Transform> shop_list_ = new List<Transform>();
    /// <summary>
    /// Never reset here, so fade_call_back_ fires at most once per instance, on the first completed
    /// fetch.
    /// </summary>
    private bool end_fade_;

    [SerializeField]
    private Transform menu_window_base_;
    [SerializeField]
    private ScaleAnimation scale_animation_;
    [SerializeField]
    private Transform sale_parent_;
    [SerializeField]
    private ShopTabManager shop_tab_manager_;
    [SerializeField]
    private List<Vector2> amount_pos_;
    [SerializeField]
    private Transform shop_resource_prefab_;

    private ShopSaleList shop_sale_;
    private List<ShopSaleList> list_script_ = new List<ShopSaleList>();
    private List<PossessionAmount> poss_amount = new List<PossessionAmount>();

    private bool open_window_;
    private ShopKind shop_;

    private int current_tab_index_;
    private List<ShopInfo> shop_info_;
    private ShopMain main_;

    /// <summary>
    /// Set at the end of Start in every scene; SetPossAmount waits only a single frame when it is
    /// still false.
    /// </summary>
    private bool is_amount_created;

    void Start()
    {
        var pool_system = GameSystem.instance.pool_system;
        Transform window = null;
        window = pool_system.Spawn("Shop", menu_window_base_, menu_window_base_.localPosition, Quaternion.identity, null);
        window.SetParent(this.transform, false);
        window.localScale = Vector3.one;

        is_amount_created = false;

        if(GameSystem.instance.scene_ctrl.current_scene.name_ == "Menu_Shop")
        {
            main_ = GameObject.Find("/ShopMain").GetComponent<ShopMain>();

            if (poss_amount.Count == 0)
            {
                foreach (Vector2 pos in amount_pos_)
                {
                    var anchor = main_.prefab_manager_.GetAnchor(Anchor.TopRight);
                    var obj = pool_system.Spawn("Shop", shop_resource_prefab_, Vector3.zero, Quaternion.identity, null);
                    obj.parent = anchor;
                    obj.localPosition = new Vector3(pos.x, pos.y, 0);
                    obj.localScale = Vector3.one;

                    obj.gameObject.SetActive(false);

                    poss_amount.Add(obj.GetComponent<PossessionAmount>());
                }
            }
        }

        is_amount_created = true;
    }

    public void SetShopData(ShopKind shop, int tab_index, Transform list_, List<ShopInfo> shop_info)
    {
        var pool_system = GameSystem.instance.pool_system;
        Transform _window = null;
        ShopSaleList shop_sale;


        shop_ = shop;
        current_tab_index_ = tab_index;
        shop_info_ = shop_info;

        // Old windows are only deactivated; clearing both lists keeps their indexes aligned with
        // the new shop_info.
        foreach (Transform old_window in shop_list_)
            old_window.gameObject.SetActive(false);
        shop_list_.Clear();
        list_script_.Clear();

        for (int i = 0; i < shop_info.Count; i++)
        {
            _window = pool_system.Spawn("Shop", list_, Vector3.zero, Quaternion.identity, sale_parent_);
            _window.localPosition = Vector3.zero;
            _window.localScale = Vector3.one;

            shop_sale = _window.GetComponent<ShopSaleList>();

            shop_list_.Add(_window);
            list_script_.Add(shop_sale);
        }

        list_.gameObject.SetActive(false);

        shop_tab_manager_.SetTab(shop_info);
        shop_tab_manager_.kind_ = shop_;
        shop_tab_manager_.call_back_ = BuyEnd;
        shop_tab_manager_.push_call_back_ = SetShop;
        shop_tab_manager_.MoveSaleShop(tab_index);

        // open_window_ is never cleared here, so the opening animation runs only on the first
        // call.
        if (!open_window_)
        {
            StartCoroutine(OpenWindow());
            open_window_ = true;
        }
    }

    public void SetShop(int new_index)
    {
        // Hides the previous tab before its index is overwritten; both indexes must lie within
        // shop_info.Count.
        shop_list_[current_tab_index_].gameObject.SetActive(false);

        current_tab_index_ = new_index;

        shop_list_[new_index].gameObject.SetActive(true);

        shop_sale_ = list_script_[new_index];
        shop_sale_.fade_call_back_ = EndGetData;
        shop_sale_.GetSaleData(shop_, shop_info_[new_index].manage_shop_id);
        shop_sale_.call_back_ = BuyEnd;
        shop_sale_.failure_call_back_ = FailureShop;
        shop_tab_manager_.shop_sale_ = shop_sale_;

        // Runs on the shared coroutine manager rather than on this MonoBehaviour.
        GameSystem.instance.coroutine_manager.Run(SetPossAmount());
    }

    private IEnumerator SetPossAmount()
    {
        if (!is_amount_created) yield return null;

        SetAmountActive(false);

        while (!shop_sale_.end_get_data)
        {
            yield return null;
        }

        // For example, sale items paying with ids 5, 5, 8 give [5, 8], one display per id in
        // first-seen order.
        var l_pay_item_id = shop_sale_.sale_data_list_.Select(data => data.pay_item_id).Distinct().ToList();

        // Only the first id is checked for being positive; otherwise every display stays hidden.
        if (l_pay_item_id.Count > 0 && l_pay_item_id[0] > 0)
        {
            var cnt = 0;

            foreach(var pay_item_id in l_pay_item_id)
            {
                // The id 70100003 never gets a display, and cnt advances only on a filled slot:
                // with two displays and ids [70100003, 5, 8], the slots show 5 and 8.
                if (pay_item_id != 70100003 && cnt < poss_amount.Count)
                {
                    poss_amount[cnt].gameObject.SetActive(true);
                    poss_amount[cnt].SetAmount(pay_item_id);
                    ++cnt;
                }

                if (cnt >= poss_amount.Count) break;
            }
        }
        else
        {
            SetAmountActive(false);
        }
    }

    public void BuyEnd(int success)
    {
        // main_ is set only in the Menu_Shop scene, where the displays are spawned; elsewhere only
        // the callback runs.
        if (main_ != null)
        {
            foreach (PossessionAmount amount in poss_amount)
            {
                if(amount.gameObject.activeSelf)
                    amount.UpdateAmount();
            }
        }

        if (call_back_ != null)
            call_back_(success);
    }

    public void EndGetData()
    {
        if (fade_call_back_ != null && !end_fade_)
        {
            end_fade_ = true;

            fade_call_back_();
        }
    }

    public void ResetShopData()
    {
        shop_tab_manager_.ResetShopData();
    }

    public void FailureShop(int manage_shop_id)
    {
        shop_tab_manager_.FailureShop(manage_shop_id);
    }

    /// <summary>
    /// Re-lays out the tabs every frame while scaling, then waits for the current sale list's data
    /// before unlocking buttons: all buttons for HARD shops, window-only otherwise.
    /// </summary>
    public virtual IEnumerator OpenWindow()
    {
        scale_animation_.play();

        while(true)
        {
            if (scale_animation_.isEnd())
                break;

            shop_tab_manager_.ResetPosition();

            yield return null;
        }

        shop_tab_manager_.ResetPosition();

        while (true)
        {
            if (shop_sale_.end_get_data)
                break;

            yield return null;
        }

        if (shop_ == ShopKind.HARD)
            GameSystem.instance.button_system.state = ButtonState.All;
        else
            GameSystem.instance.button_system.state = ButtonState.Window;
    }

    /// <summary>
    /// Plays the scale animation backwards and finishes when it ends, so callers can yield on it.
    /// </summary>
    public virtual IEnumerator CloseWindow()
    {
        scale_animation_.reverse();

        while(true)
        {
            if (scale_animation_.isEnd())
                break;

            yield return null;
        }
    }

    private void SetAmountActive(bool active)
    {
        foreach (PossessionAmount amount in poss_amount)
            amount.gameObject.SetActive(active);
    }
}
