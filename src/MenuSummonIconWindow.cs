/*
 * Presents the user's summons as a scrolling grid of icons in a popup and reports the one tapped.
 * MenuSummonIconMatrixScroll wraps the grid so that later setups only change its range. The window
 * filters summon data through filter_popup_ and turns it into summon_icon_id_list_ with a leading
 * -1 empty slot. It then sizes the grid to that list, and InitializeIconItem draws each visible
 * cell from it. A tap puts that icon's data alone into select_item_ and passes the list to
 * call_back_.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

public class MenuSummonIconMatrixScroll : MatrixScroll<MonoBehaviour, MenuSummonsIcon>
{
    bool already_initialized = false;

    public void Initialize(int list_count, Action<MenuSummonsIcon, int> on_initialize_item)
    {
        // The first call builds the grid; later calls only resize it, so the window can be set up
        // again without a second initialization.
        if (!already_initialized)
        {
            Initialize(list_count);
            already_initialized = true;
        }
        else
        {
            SetRange(list_count);
        }

        OnInitializeItem_ = on_initialize_item;
    }

    public void Reset(int range) {
        // Resizes the grid, then forces the visible items to update so they are redrawn for the
        // new list.
        SetRange(range);
        ForceUpdateItem();
    }

    public void WarpTo(int num) {
        endless_scroll_.WarpTo(num);
    }
}

public class MenuSummonIconWindow : PopupBase {
    public IsSelectableCallBack is_selectable_callback_;
    public PushUnSelectableCallBack push_unselectable_callback_;
    public SummonWindowCallBack call_back_;
    public Action<int> item_call_back_;
    List<SummonData> show_weapon_list_;
    public Action<List<SummonData>> on_selection_changed_;
    public GameObject no_summon_text_;

    protected List<int>       summon_icon_id_list_ = new List<int>();
    protected PoolSystem      pool_;

    public SelectUnitCallBack icon_call_back_;
    public List<SummonData> select_item_ = new List<SummonData>();
    public List<SummonData> using_item_ = new List<SummonData>();
    public List<MenuSummonsIcon> icon_list_ = new List<MenuSummonsIcon>();
    public Action back_key_;

    [SerializeField]
    protected Transform               icon_parent_;
    [SerializeField]
    MenuSummonIconMatrixScroll        items_root_;
    [SerializeField]
    EndlessScrollView                 scrolls_;
    [SerializeField]
    protected MenuSummonFilterPopup   filter_popup_;

    public bool is_select_list_ = false;

    public MenuSelectUnit             select_unit_;

    //--------------------------------------.

    public void Init(List<SummonData> show_weapon_list = null) {
        UserParam param = GameSystem.instance.data_system.user_param;
        // A null argument falls back to the user's whole summon list.
        show_weapon_list_ = show_weapon_list ?? param.summon_list;
        fade_.GetComponent<UIPanel>().depth = 10;

        // The grid is first sized to the summon count, but cells are drawn from
        // summon_icon_id_list_. Cells past the end of that list are hidden by InitializeIconItem.
        items_root_.Initialize(show_weapon_list_.Count, InitializeIconItem);
        items_root_.WarpTo(0);
        scrolls_.ResetPosition();

        filter_popup_.Init();
        // Changing a filter rebuilds the list with the default window settings.
        filter_popup_.push_call_back_ = () => ResetWindow();

        icon_call_back_ = PushIconCallBack;
    }

    public void Open(UserEquipParam param, bool equip_count_might_change = false,
                     WindowCallBack one_shot_on_opened = null)
    {
        transform.localScale = new Vector3(1f, 0f);
        Open(one_shot_on_opened);
        // Clears any earlier selection. SetWindowItem then rebuilds the list, and the forced
        // update redraws the visible icons.
        select_item_.Clear();

        SetWindowItem(IconWindowType.Normal, false);
        items_root_.ForceUpdateItem();
    }

    public virtual void PushIconCallBack(MenuSelectUnit tap_unit) {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
        MenuSummonsIcon icon = tap_unit.GetComponent<MenuSummonsIcon>();
        // Single selection: the list holds only the tapped icon's data, which may be the -1 empty
        // slot, and it is reported at once.
        select_item_.Clear();
        select_item_.Add(icon.summon_data);
        CloseCallBack();
    }

    private void CloseCallBack() {
        if (call_back_ != null) {
            call_back_(select_item_);
        }
    }

    public void Reflesh() {
        items_root_.ForceUpdateItem();
    }

    public void SetWindowItem(IconWindowType window_type = IconWindowType.Normal,
                              bool equip_count_might_change = false) {
        var items = items_root_;
        var scroll = scrolls_;
        // Filters the user's full summon list, not show_weapon_list_; ReOrder uses the latter.
        var show_data_list = filter_popup_.RunFilter(game_system.data_system.user_param.summon_list);
        no_summon_text_.SetActive(show_data_list.Count == 0);

        var ids = summon_icon_id_list_;
        MakeList(ids, show_data_list);

        // The range counts the -1 slot. Five filtered summons give six cells, with cell 0 as the
        // empty slot.
        items.Reset(ids.Count);
        items.WarpTo(0);
        scroll.ResetPosition();
    }

    public void ReOrder() {
        var data_list = filter_popup_.RunFilter(show_weapon_list_);
        // Rebuilds the ids without resizing or redrawing the grid.
        MakeList(summon_icon_id_list_, data_list);
    }

    private void MakeList(List<int> icon_id_list, List<SummonData> item_list) {
        // icon_list_ is emptied as well; InitializeIconItem refills it as cells are drawn.
        icon_id_list.Clear();
        icon_list_.Clear();

        // アイテムが空でない場合にのみ空きスロットを追加する
        if (item_list.Count != 0)
        {
            icon_id_list.Add(-1); // 空きスロット(-1)
        }

        foreach (SummonData item in item_list) {
            icon_id_list.Add(item.summon_id);
        }
    }

    protected virtual void InitializeIconItem(MenuSummonsIcon icon_data, int real_index)
    {
        if (summon_icon_id_list_.Count <= real_index)
        {
            icon_data.gameObject.SetActive(false);
            return;
        }

        int summon_id = summon_icon_id_list_[real_index];

        SummonData summon_data = game_system.data_system.user_param.get_summon_instance_data(summon_id);
        // When no data is found for the id, the icon is drawn as id -1, which MenuSummonsIcon
        // shows as the remove slot.
        if (summon_data != null)
        {
            icon_data.InitIcon(summon_data);
        }
        else
        {
            icon_data.InitIcon(-1);
        }

        // Cells are reset each time they are drawn: the collider is enabled, the popup button
        // state is set, the shared tap callback is attached and the selection mark is cleared.
        icon_data.SetBoxColliderEnabled(true);
        icon_data.SetButtonState(ButtonState.Popup);
        icon_data.select_unit_.SetCallBack(icon_call_back_);
        icon_data.detail_call_back_ = DetailEndCallBack;
        icon_data.name = "Summon_Icon_" + real_index.ToString();
        icon_data.SetSelect(false);

        // パーティに追加されている召喚石はハイライトする
        if (summon_data != null)
        {
            // The cast requires the current scene to be a PartyMain. The match is by summon id
            // against every party entry.
            PartyMain scene_main = MenuMainBase.current_scene_main as PartyMain;
            foreach (PartyMemoriaIdList id_list in scene_main.party_data_list_)
            {
                if (id_list.summon_id_ == summon_data.summon_id)
                {
                    icon_data.SetSelect(true);
                    break;
                }
            }
        }

        // The same icon object can be initialized again for another index, so each one is added
        // only once.
        if (!icon_list_.Contains(icon_data))
        {
            icon_list_.Add(icon_data);
        }
    }

    private void DetailEndCallBack(MenuCommonIcon in_icon) {
    }

    public void SetIconPos(Vector2 pos) {
        icon_parent_.localPosition = new Vector3(pos.x, pos.y, 0);
    }

    protected override void OnBackKey() {
        // The back key does nothing unless back_key_ is set.
        if (back_key_!=null)
            back_key_();
    }

    public void ResetWindow() {
        SetWindowItem();
    }
}
