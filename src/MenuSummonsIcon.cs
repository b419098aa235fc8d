/*
 * Draws one summon icon and opens its detail window. InitIcon copies the summon id and limit break
 * into its own SummonData. For id -1 it shows the remove sprite; otherwise it shows the summon
 * texture, limit-break text and rarity sprite. The int overload builds that data with limit break
 * 1. OpenDetail spawns a pooled detail window for a real summon and passes EndWindow as its close
 * callback, which returns the window to the pool and notifies detail_call_back_.
 */
using UnityEngine;

using WebClient.Struct;

public class MenuSummonsIcon : MenuCommonIcon {
    [SerializeField]
    protected GameObject         remove_sprite_;
    [SerializeField]
    protected UISprite           rarity_number_sprite_;
    [SerializeField]
    protected string             rarity_sprite_format_yellow_;
    [SerializeField]
    private GameObject           select_sprite_;

    [SerializeField]
    protected BoxCollider        collider_;

    SummonData summon_data_;

    public SummonData summon_data {
        get { return summon_data_; }
    }

    public void InitIcon(SummonData data) {
        // A fresh copy holding only id and limit break, so summon_data never shares the caller's
        // instance.
        summon_data_ = new SummonData();
        summon_data_.summon_id = data.summon_id;
        summon_data_.limit_break = data.limit_break;

        // Id -1 is the empty slot. Only the texture and remove sprite are swapped, and the text
        // and rarity sprite keep what they showed before.
        if (data.summon_id == -1) {
            ui_texture.gameObject.SetActive(false);
            remove_sprite_.gameObject.SetActive(true);
        } else {
            remove_sprite_.gameObject.SetActive(false);
            ui_texture.gameObject.SetActive(true);

            SetIcon(data.summon_id, false);

            DicSummon entity = GameSystem.instance.data_system.dictionary_data_system.GetSummonDictionary(data.summon_id);

            icon_text_.text = string.Format(GameSystem.instance.text_manager.GetTextData("memoria_rack_only_value").text, data.limit_break);
            // The format string's placeholder receives the rarity from the summon dictionary
            // entry.
            rarity_number_sprite_.spriteName = string.Format(rarity_sprite_format_yellow_, entity.rarity);
        }
    }

    /// <summary>アイコンの初期化.</summary>
    public void InitIcon(int master_id) {
        WebClient.Struct.SummonData limit_break_data = new WebClient.Struct.SummonData();
        limit_break_data.summon_id = master_id;
        // Limit break is fixed at 1 for icons built from an id alone.
        limit_break_data.limit_break = 1;
        InitIcon(limit_break_data);
    }

    public void Push() {
        Debug.Log("Push!!");
    }

    /// <summary>デフォルトの窓を終了する.</summary>
    public override void EndWindow() {
        if (icon_kind_ == IconKind.Weapon) {
            // Weapon detail windows are torn down before the transform goes back to the "Menu"
            // pool.
            detail_window_.GetComponent<WeaponWindowManager>().DeSpawnWindow();
        }
        GameSystem.instance.pool_system.Despawn("Menu", detail_window_, 0);
        detail_window_ = null;
        if (detail_call_back_ != null) {
            detail_call_back_(this);
        }
    }

    /// <summary>BoxCollider.enabled を切り替え</summary>
    public void SetBoxColliderEnabled(bool enabled)
    {
        if (collider_ != null)
        {
            collider_.enabled = enabled;
        }
    }

    public override void SetButtonState(ButtonState button_state)
    {
        base.SetButtonState(button_state);

        Common.UI.Button btn = GetComponent<Common.UI.Button>();
        if (btn != null)
        {
            btn.state = button_state;
        }

        // Unlike the Button, a MenuDragScrollView must be present on the same object.
        MenuDragScrollView scroll = GetComponent<MenuDragScrollView>();
        scroll.state_ = button_state;
    }

    public void SetSelect(bool select) {
        select_sprite_.SetActive(select);
    }

    public override void OpenDetail()
    {
        if (item_detail_window_prefab_ != null)
        {
            // The empty slot has no detail window.
            if (summon_data_.summon_id == -1)
            {
                return;
            }

            // Spawned under the scene object named UICenter, then reset to its origin at unit
            // scale.
            detail_window_ = GameSystem.instance.pool_system.Spawn("Menu", summon_detail_window_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find("UICenter").transform);
            detail_window_.localPosition = Vector3.zero;
            detail_window_.localScale = Vector3.one;
            SummonDetailWindow manager = detail_window_.GetComponent<SummonDetailWindow>();

            manager.Open(summon_data, null, EndWindow);
        }
    }
}
