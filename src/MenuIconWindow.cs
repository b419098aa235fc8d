/*
 * Runs a popup that shows weapons and costumes as scrollable icon grids, one per mode, and tracks
 * which entries the player picks. Init binds the source lists, the filter popups and the sort
 * popup, and must run before Open, since SetWindowItem reads the sort popup that Init spawns.
 * SetWindowItem filters and sorts the current mode's list into an id list through MakeList, and
 * the grid builds each icon from that id list through InitializeIconItem. Taps go through
 * PushIconCallBack, which updates select_item_ and the numbered labels and reports through
 * on_selection_changed_, call_back_ or item_call_back_.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//*********************************************************************************
/**
	@brief	メニュー系の学びやアイコン管理の処理

 */
//*********************************************************************************
public class MenuIconWindow : PopupBase
{
  /// <summary>
  /// Item id placed before the equipment ids in the Skill window when the user holds at least one;
  /// it is not an instance id, so InitializeIconItem builds its icon separately.
  /// </summary>
  private const int RESURRECT_ITEM_ID = 70400001;

  /// <summary>
  /// When both callbacks are set, PushIconCallBack asks the first whether a tapped entry may be
  /// picked and passes rejected entries to the second; InitializeIconItem also uses the first to
  /// gray icons out.
  /// </summary>
  public IsSelectableCallBack is_selectable_callback_;
  public PushUnSelectableCallBack push_unselectable_callback_;

  public IconWindowCallBack call_back_;
  public System.Action<int> item_call_back_;
  public System.Action friend_call_back_;

  /// <summary>
  /// Last type given to SetWindowItem; a different type there forces the id list to be rebuilt.
  /// </summary>
  private IconWindowType window_type_;
  public IconWindowType window_type { get { return window_type_; } }
  /// <summary>
  /// Init fills these two from its arguments or, when an argument is null, from the user's own
  /// weapon and costume lists.
  /// </summary>
  List<UserEquipParam> show_weapon_list_;
  List<UserEquipParam> show_costume_list_;
  public System.Action<List<UserEquipParam>> on_selection_changed_;

  [SerializeField]
  protected Transform icon_parent_;
  [SerializeField]
  List<MenuIconMatrixScroll> items_root_ = new List<MenuIconMatrixScroll>();
  [SerializeField]
  List<EndlessScrollView> scrolls_ = new List<EndlessScrollView>();
  [SerializeField]
  GameObject costume_list_object_;
  public GameObject friend_button_;
   [SerializeField]
  GameObject weapon_list_object_;
  [SerializeField]
  GameObject ok_button_;
  [SerializeField]
  GameObject weapon_button_;
  [SerializeField]
  UISprite weapon_sprite_;
  [SerializeField]
  GameObject costume_button_;
  [SerializeField]
  UISprite costume_sprite_;
  [SerializeField]
  protected MenuWeaponFilterPopup filter_popup_;
  [SerializeField]
  protected MenuCostumeFilterPopup costume_popup_;
  protected MenuSortPopup sort_popup_;
  [SerializeField]
  protected Transform sort_popup_prefab_;
  public SelectWindowMode window_mode_ = SelectWindowMode.Costume;
  public bool is_select_list_;

  /// <summary>
  /// Entries picked in this session; Open clears it, and the order of entries sets the numbers
  /// shown on the labels.
  /// </summary>
  public List<UserEquipParam> select_item_ = new List<UserEquipParam>();
  /// <summary>
  /// In single-select mode InitializeIconItem marks icons from this list instead of from
  /// select_item_.
  /// </summary>
  public List<UserEquipParam> using_item_ = new List<UserEquipParam>();

  bool is_multiple_select_ = true;
  [SerializeField]
  int select_count_ = 10;

  [SerializeField]
  UILabel now_item_text_;
  [SerializeField]
  UILabel max_item_text_;
  [SerializeField]
  UISprite item_icon_;
  /// <summary>
  /// Icons built by InitializeIconItem since the last MakeList; ResetSelectLabel walks it to
  /// renumber labels.
  /// </summary>
  public List<MenuIconBase> icon_list_ = new List<MenuIconBase>();

  /// <summary>
  /// Sort type each id list was last built with; None means not built yet, which lets Init size the
  /// grid, and ResetWindow sets both back to None.
  /// </summary>
  SortType weapon_sort_type_ = SortType.None, costume_sort_type_ = SortType.None;

  /// <summary>
  /// True only while SetWindowItem resets a grid, so InitializeIconItem reapplies show_rack even to
  /// icons whose rack flag already matches.
  /// </summary>
  private bool need_reset_rack_animation = false;

  /// <summary>
  /// Ids in display order for each grid, written by MakeList and read by slot index in
  /// InitializeIconItem.
  /// </summary>
  protected List<long> weapon_icon_id_list_ = new List<long>();
  protected List<long> costume_icon_id_list_ = new List<long>();
  public MenuSelectUnit select_unit_;

  public bool show_rack { get; set; }

  /// <summary>
  /// Set by the first Init so that later calls keep the filter popups' current choices.
  /// </summary>
  bool filter_dont_reset = false;

  protected PoolSystem pool_;

  public SelectUnitCallBack icon_call_back_;
  public System.Action back_key_;

	/// <summary>
	/// Wires both filter popups and the sort popup's close to ResetWindow, so changing a filter or
	/// closing the sort popup rebuilds the current grid; the sort popup is spawned from the pool on
	/// the first call only.
	/// </summary>
	public void Init(List<UserEquipParam> show_weapon_list = null, List<UserEquipParam> show_costume_list = null)
	{
    UserParam user = GameSystem.instance.data_system.user_param;
    show_weapon_list_ = show_weapon_list ?? user.weapon_list;
    show_costume_list_ = show_costume_list ?? user.costume_list;

    fade_.GetComponent<UIPanel>().depth = 10;

    if( !this.filter_dont_reset ) {
      filter_popup_.Init();
    }
    filter_popup_.push_call_back_ = ResetWindow;

    if( !this.filter_dont_reset ) {
      costume_popup_.Init();
    }
    costume_popup_.push_call_back_ = ResetWindow;

    filter_dont_reset = true;

    if(sort_popup_ == null)
    {
      Transform prefab = game_system.pool_system.Spawn("Menu", sort_popup_prefab_, Vector3.zero, Quaternion.identity, transform);
      prefab.localScale = new Vector3(1f, 0f, 1f);
      prefab.localPosition = Vector3.zero;

      sort_popup_ = prefab.GetComponent<MenuSortPopup>();
      sort_popup_.close_callback += ResetWindow;
    }

    if( this.weapon_sort_type_ == SortType.None ) {
      // Sizes the grid from the unfiltered count; slots beyond the filtered id list are hidden by
      // InitializeIconItem.
      items_root_[0].Initialize(show_weapon_list_.Count, InitializeIconItem);
      items_root_[0].WarpTo(0);
      scrolls_[0].ResetPosition();
    }
    if( this.costume_sort_type_ == SortType.None ) {
      items_root_[1].Initialize(show_costume_list_.Count, InitializeIconItem);
      items_root_[1].WarpTo(0);
      scrolls_[1].ResetPosition();
    }

    // Every icon built by InitializeIconItem gets this as its tap handler.
    icon_call_back_ = PushIconCallBack;
  }

  public void Open(bool multiple_select, SelectWindowMode window_mode, IconWindowType window_type = IconWindowType.Normal, bool equip_count_might_change = false, WindowCallBack one_shot_on_opened = null)
	{
    is_multiple_select_ = multiple_select;

		if(window_mode == SelectWindowMode.Weapon)
		{
      // false defers the rebuild to the SetWindowItem call below, which runs after select_item_ is
      // cleared so icons come up without old marks.
      SetWeaponMode(false);
		}
		else if(window_mode == SelectWindowMode.Costume)
		{
      SetCostumeMode(false);
		}

    transform.localScale = new Vector3(1f, 0f);

    base.Open(one_shot_on_opened);

    // The OK button appears only for multi-select; the mode tabs only when is_select_list_ is set.
    ok_button_.SetActive(is_multiple_select_);
    weapon_button_.SetActive(is_select_list_);
    costume_button_.SetActive(is_select_list_);

    select_item_.Clear();
    SetWindowItem(window_type, equip_count_might_change);
		items_root_[(int)window_mode_].ForceUpdateItem();
	}

  public virtual void PushIconCallBack(MenuSelectUnit tap_unit)
  {
    GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");

    MenuIconBase icon_base = tap_unit.GetComponent<MenuIconBase>();

    if(is_selectable_callback_!=null && push_unselectable_callback_!=null)
    {
      // Entries of ITEM_TYPE_ITEM skip the selectable check and can always be toggled.
      UserEquipParam parm = tap_unit.GetEquipData();

      // GameDefine.TYPE.ITEM_TYPE_ITEMだけはチェック部分掻い潜るぜ。。。
      if(Seven.GetDictionaryKind_Enum(tap_unit.GetEquipData().id)!=GameDefine.TYPE.ITEM_TYPE_ITEM &&
        !is_selectable_callback_(parm))
      {
        push_unselectable_callback_(parm);
        return;
      }
    }

    if (is_multiple_select_)
    {
      // Example: with select_count_ 10 and 10 picked, tapping an unpicked icon only clears its
      // mark and renumbers, it never adds an eleventh.
      if (select_item_.Count < select_count_)
      {
        
        if (select_item_.Contains(icon_base.GetEquipData()) == false)
        {
          tap_unit.SetActive(true);
          select_item_.Add(icon_base.GetEquipData());
          SetSelectLabel(icon_base);
        }
        else
        {
          tap_unit.SetActive(false);
          select_item_.Remove(icon_base.GetEquipData());
          RemoveSelectLabel(icon_base);
          // Removing shifts later entries down one place, so every built icon's number is
          // recomputed.
          ResetSelectLabel();
        }
      }
      else
      {
        tap_unit.SetActive(false);
        select_item_.Remove(icon_base.GetEquipData());
        RemoveSelectLabel(icon_base);
        ResetSelectLabel();
      }

      if (on_selection_changed_ != null)
      {
        on_selection_changed_(select_item_);
      }
    }
    else
    {
      if (select_item_.Contains(icon_base.GetEquipData()) == false)
      {
        tap_unit.SetActive(true);
        select_item_.Add(icon_base.GetEquipData());
      }
      else
      {
        tap_unit.SetActive(false);
        select_item_.Remove(icon_base.GetEquipData());
      }
      // Single select finishes through call_back_ at once, except for MemoriaKind.Other entries,
      // whose id goes to item_call_back_ instead.
      if (icon_base.GetEquipData().kind_ != MemoriaKind.Other)
      {
        CloseCallBack();
      }
      else
      {
        if (this.item_call_back_ != null)
        {
          item_call_back_(icon_base.GetEquipData().id);
        }
      }
    }
  }

  void CloseCallBack()
	{
		if(call_back_!=null)
		{
			call_back_(select_item_);
		}
	}

  // 使うアイコンのみセレクトマーク貼る
  public void SetSelectLabel(MenuIconBase icon_base)
	{
    // Only ids whose value divided by 10000000 is 2 or 3 get a number, which is the entry's
    // 1-based place in select_item_; RESURRECT_ITEM_ID gives 70400001 / 10000000 = 7 and is left
    // unchanged.
    switch (icon_base.GetEquipData().id / 10000000)
    {
      case 2:
        MenuEquipIcon icon = icon_base.GetComponent<MenuEquipIcon>();
        // 0から数えるからそのままだとおかしくなる。
        int selectCount = 1 + select_item_.IndexOf(icon_base.GetEquipData());
        icon.SetSelectLabel(true, selectCount);
        break;
      case 3:
        MenuEquipIcon icon3 = icon_base.GetComponent<MenuEquipIcon>();
        // 0から数えるからそのままだとおかしくなる。
        int selectCount3 = 1 + select_item_.IndexOf(icon_base.GetEquipData());
        icon3.SetSelectLabel(true, selectCount3);
        break;
    }
	}

  /// <summary>
  /// Counts come from the user's full lists, not from the lists passed to Init.
  /// </summary>
  public void UpdateEquipNum()
  {
    if (this.window_mode_ == SelectWindowMode.Costume)
    {
      this.now_item_text_.text = GameSystem.instance.data_system.user_param.costume_list.Count.ToString();
      this.max_item_text_.text = GameSystem.instance.data_system.user_param.max_costume.ToString();
    }
    else if (this.window_mode_ == SelectWindowMode.Weapon)
    {
      this.now_item_text_.text = GameSystem.instance.data_system.user_param.weapon_list.Count.ToString();
      this.max_item_text_.text = GameSystem.instance.data_system.user_param.max_weapon.ToString();
    }
  }

  /// <summary>
  /// Clears the mark for any kind of id, unlike SetSelectLabel, which numbers only some.
  /// </summary>
  public void RemoveSelectLabel(MenuIconBase icon_base)
	{
    MenuEquipIconBase icon = icon_base.GetComponent<MenuEquipIconBase>();
    icon.SetSelectLabel(false, 0);
	}

  /// <summary>
  /// Only icons in icon_list_ are visited, so icons not yet built after the last MakeList get their
  /// labels from InitializeIconItem.
  /// </summary>
  void ResetSelectLabel()
	{
    for (int i = 0; i < icon_list_.Count; i++)
		{
      var icon = icon_list_[i];
			if (select_item_.Contains(icon.GetEquipData()))
			{
        SetSelectLabel(icon);
			}
			else
			{
        RemoveSelectLabel(icon);
			}
		}
	}

  protected virtual void WeaponButton()
  {
    if (window_mode_ != SelectWindowMode.Weapon)
    {
      GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");

      SetWeaponMode(true);
    }
    else
    {
      GameSystem.instance.sound_ctrl.PlaySE("se_co_0005");

    }
  }

  /// <summary>
  /// With set_window false only the tab sprites, counts and redraw happen, and the caller must run
  /// SetWindowItem itself, as Open does.
  /// </summary>
  protected void SetWeaponMode(bool set_window)
  {
    window_mode_ = SelectWindowMode.Weapon;
    if (set_window)
    {
      SetWindowItem(window_type_, false);
    }
    item_icon_.spriteName = "common_item_icon_weapon";
    UpdateEquipNum();
    items_root_[(int)window_mode_].ForceUpdateItem();
    weapon_sprite_.spriteName = "common_tab_03_black_right";
    costume_sprite_.spriteName = "common_tab_03_normal_right";
  }

  protected virtual void CostumeButton()
  {
    if (window_mode_ != SelectWindowMode.Costume)
    {
      GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");

      SetCostumeMode(true);
    }
    else
    {
      GameSystem.instance.sound_ctrl.PlaySE("se_co_0005");

    }
  }

  protected void SetCostumeMode(bool set_window)
  {
    window_mode_ = SelectWindowMode.Costume;
    if (set_window)
    {
      SetWindowItem(window_type_, false);
    }
    item_icon_.spriteName = "common_item_icon_costume";
    UpdateEquipNum();
    items_root_[(int)window_mode_].ForceUpdateItem();
    weapon_sprite_.spriteName = "common_tab_03_normal_right";
    costume_sprite_.spriteName = "common_tab_03_black_right";
  }

  protected virtual void FriendButton()
  {
    GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
    StartCoroutine(FriendCoroutine());
  }

  /// <summary>
  /// Blocks all buttons and shows loading while two requests run in turn: up to 10 followed users,
  /// then up to 10 recommended users appended to follow_list. A failed request just skips its own
  /// update; buttons come back and friend_call_back_ runs after both end, errors or not.
  /// </summary>
  IEnumerator FriendCoroutine()
  {
    GameSystem game_system = GameSystem.instance;
    ButtonSystem button_system = game_system.button_system;
    button_system.state = ButtonState.Off;

    game_system.loading.play();
    MenuSystem menu_system = game_system.data_system.menu_system;
    FollowAPI.FollowingListAPI following_api = new FollowAPI.FollowingListAPI();
    following_api.Request(0, 10, true);
    while(!following_api.is_end)
    {
      yield return null;
    }

    if(!following_api.is_error)
    {
      menu_system.follow_list = following_api.response.ToCastedList();
      menu_system.follow_num_ = menu_system.follow_list.Count;
    }

    FollowAPI.RecommendedListAPI recommended_api = new FollowAPI.RecommendedListAPI();
    recommended_api.Request(0, 10);
    while(!recommended_api.is_end)
    {
      yield return null;
    }

    yield return null;

    if(!recommended_api.is_error)
    {
      foreach(var data in recommended_api.response.ToCastedList())
      {
        menu_system.follow_list.Add(data);
      }
    }

    game_system.loading.end();
    button_system.state = ButtonState.All;

    if(friend_call_back_ != null)
    {
      friend_call_back_();
    }
  }

  public void ResetWindow()
	{
		// With both types cleared, SetWindowItem sees the current grid's sort as changed unless
		// the sort popup's own type is None.
		weapon_sort_type_ = costume_sort_type_ = SortType.None;
    SetWindowItem(window_type_, false);
	}

  public void ClearSelection()
	{
    // Marks and labels on icons already built are not touched here.
    select_item_.Clear();
  }

  /// <summary>
  /// アイコンの再描写処理
  /// </summary>
  public void Reflesh()
	{
    // Redraws only the grid of the current mode.
    items_root_[(int)window_mode_].ForceUpdateItem();
  }

  // @param equip_count_might_change 装備データの数が元と変わっているかもしれない場合(装備を付け外し後の再描画時やユニット選択時は必ずtrue)選別-ソート処理を行って、リスト更新が必要な場合のみ更新しています
  public void SetWindowItem(
    IconWindowType window_type = IconWindowType.Normal,
    bool equip_count_might_change = true
  ) {
    // A rebuild is needed when the window type changed, when the sort popup's type differs from
    // the one this grid was built with, or when the filtered count no longer matches the grid.
    bool need_resort = window_type_ != window_type;
    window_type_ = window_type;
    bool is_costume = (window_mode_ == SelectWindowMode.Costume);
    costume_list_object_.gameObject.SetActive(is_costume);
    weapon_list_object_.gameObject.SetActive(!is_costume);
    need_resort = need_resort || (is_costume ? costume_sort_type_ : weapon_sort_type_) != sort_popup_.get_type_;

    if (need_resort || equip_count_might_change) {
      // @hack 1つ追加アイテムがある
      int extra_count = (window_type == IconWindowType.Skill) &&
        (game_system.data_system.user_param.get_item_count(RESURRECT_ITEM_ID) > 0)
        ? 1 : 0;

      // 選別, ソートがかかった後のappeare_cnt == items_root_[x].item_count
      List<UserEquipParam> filtered;
      MenuFilterPopup filter_popup2;
      MenuIconMatrixScroll items_root2;
      EndlessScrollView scrolls2;

      if (is_costume) {
        filtered = show_costume_list_;
        filter_popup2 = costume_popup_;
        items_root2 = items_root_[(int)SelectWindowMode.Costume];
        scrolls2 = scrolls_[(int)SelectWindowMode.Costume];
      } else {
        filtered = show_weapon_list_;
        filter_popup2 = filter_popup_;
        items_root2 = items_root_[(int)SelectWindowMode.Weapon];
        scrolls2 = scrolls_[(int)SelectWindowMode.Weapon];
      }
      // Filtering runs before sorting, on the list given to Init for the current mode.
      List<UserEquipParam> sorted = sort_popup_.RunSort(filter_popup2.RunFilter(filtered));
      // Example: 12 entries after filtering in the Skill window with the item held give 13; the
      // list is rebuilt unless the grid's item_count is 13.
      need_resort = need_resort || ((sorted.Count + extra_count) != items_root2.item_count);
      if (need_resort) {
        List<long> icon_id_list2;
        if (is_costume) {
          this.costume_sort_type_ = sort_popup_.get_type_;
          icon_id_list2 = costume_icon_id_list_;
        } else {
          this.weapon_sort_type_ = sort_popup_.get_type_;
          icon_id_list2 = weapon_icon_id_list_;
        }
        MakeList(icon_id_list2, sorted);

        need_reset_rack_animation = true;
        // The flag is set only around this reset so that icons built during it reapply show_rack.
        items_root2.Reset(icon_id_list2.Count);
        need_reset_rack_animation = false;
        // A rebuilt grid always returns to its first row.
        items_root2.WarpTo(0);
        scrolls2.ResetPosition();
      }
    }
  }

  /// <summary>
  /// アイコンをソートしなおす処理
  /// </summary>
  public void ReOrder()
	{
    // Rebuilds the current id list with the current filter and sort but neither resizes nor moves
    // the grid, and does not record the sort type as SetWindowItem does.
    bool is_costume = (window_mode_ == SelectWindowMode.Costume);
    if (is_costume)
    {
      List<UserEquipParam> src = costume_popup_.RunFilter(show_costume_list_);
      List<UserEquipParam> list = sort_popup_.RunSort(src);
      MakeList(costume_icon_id_list_, list);
    }
    else
    {
      List<UserEquipParam> src = filter_popup_.RunFilter(show_weapon_list_);
      List<UserEquipParam> list = sort_popup_.RunSort(src);
      MakeList(weapon_icon_id_list_, list);
    }
  }

  /// <summary>
  /// アイコンリストを絞ったり条件通りにソートする処理
  /// </summary>
  void MakeList(List<long> icon_id_list, List<UserEquipParam> item_list)
  {
    // icon_list_ is cleared as well, so only icons rebuilt through InitializeIconItem afterwards
    // are renumbered by ResetSelectLabel.
    icon_id_list.Clear();
    icon_list_.Clear();

    // 装備、コスチューム表示時はリセットマーク表示しない
    if (window_type_ == IconWindowType.Skill &&
      game_system.data_system.user_param.get_item_count(RESURRECT_ITEM_ID) > 0)
    {
      icon_id_list.Add(RESURRECT_ITEM_ID);
    }

    foreach (var item in item_list)
    {
      icon_id_list.Add(item.instance_id);
    }
  }

  /// <summary>
  /// Slots past the current id list are hidden and left uninitialized.
  /// </summary>
  protected virtual void InitializeIconItem(MenuEquipIcon icon_data, int real_index)
  {
    long id;
    if (window_mode_ == SelectWindowMode.Weapon) {
      if (weapon_icon_id_list_.Count <= real_index) {
        icon_data.gameObject.SetActive(false);
        return;
      }
      id = weapon_icon_id_list_[real_index];
    } else {
      if (costume_icon_id_list_.Count <= real_index) {
        icon_data.gameObject.SetActive(false);
        return;
      }
      id = costume_icon_id_list_[real_index];
    }
    
    var equip_param = game_system.data_system.user_param.get_memoria_instance_data(id);

    // An id with no instance data must be RESURRECT_ITEM_ID, built as a plain item; any other such
    // id leaves the icon as it was.
    if (equip_param != null)
    {
      icon_data.InitIcon(equip_param);
    }
    else
    {
      if (id == RESURRECT_ITEM_ID)
      {
        icon_data.InitIcon(RESURRECT_ITEM_ID, 0);
      }
      else
      {
        Debug.LogWarning("Caught Null");
        return;
      }
    }

    icon_data.SetEquip();
    icon_data.SetOKIcon();
    icon_data.SetNewIcon();
    icon_data.SetButtonState(ButtonState.Popup);

    icon_data.select_unit_.SetCallBack(icon_call_back_);
    icon_data.SetBoxColliderEnabled(true);

    icon_data.detail_call_back_ = DetailEndCallBack;
    // Icons are reused by the grid, so the rack flag is written only on a change, or during a
    // SetWindowItem reset while racks are shown.
    if (icon_data.switch_rack_enabled != show_rack) {
      icon_data.switch_rack_enabled = show_rack;
    }
    else if (need_reset_rack_animation && show_rack) {
      icon_data.switch_rack_enabled = show_rack;
    }

    int index = real_index;
    if (icon_data.GetEquipData() != null)
    {
      icon_data.name = icon_data.GetEquipData().kind_.ToString() + "Icon_" + index.ToString();
    }
    else
    {
      icon_data.name = "Item_Icon_" + index.ToString();
    }

    // Icons rejected by is_selectable_callback_ are grayed; ITEM_TYPE_ITEM icons always stay
    // white.
    bool callbackCheck = (is_selectable_callback_ == null || is_selectable_callback_(icon_data.GetEquipData()));
    if (Seven.GetDictionaryKind_Enum(icon_data.GetEquipData().id) == GameDefine.TYPE.ITEM_TYPE_ITEM)
    {
      callbackCheck = true;
    }
    icon_data.SetColor(callbackCheck ? Color.white : Color.gray, false);

    icon_data.select_unit_.SetActive(select_item_.Contains(icon_data.GetEquipData()));
    // 一つだけ選択の時
    if (!is_multiple_select_)
    {
      // In single-select the mark follows using_item_, overriding the select_item_ result set just
      // above.
      icon_data.select_unit_.SetActive(using_item_.Contains(icon_data.GetEquipData()));
    }

    // The grid reuses icon objects, so each is kept in icon_list_ only once.
    if (!icon_list_.Contains(icon_data))
    {
      icon_list_.Add(icon_data);
    }

    if (select_item_.Contains(icon_data.GetEquipData()))
    {
      SetSelectLabel(icon_data);
    }
    else
    {
      RemoveSelectLabel(icon_data);
    }
  }

  /// <summary>
  /// 詳細ウィンドウを閉じる際に呼ばれる処理
  /// </summary>
  /// <param name="in_icon"></param>
  private void DetailEndCallBack(MenuCommonIcon in_icon)
  {
    // Entries that can no longer be material are dropped; walking from the end keeps the remaining
    // indices valid while removing.
    bool is_update = false;
    for(int i = select_item_.Count - 1; i >= 0; --i)
    {
      UserEquipParam param = select_item_[i];
      if(!param.can_be_material)
      {
        select_item_.RemoveAt(i);
        is_update = true;
      }
    }

    // Listeners hear only when something was dropped, but the grid is redrawn in every case.
    if(is_update && on_selection_changed_ != null)
    {
      on_selection_changed_(select_item_);
    }

    items_root_[(int)window_mode_].ForceUpdateItem();
  }

  /// <summary>
  /// サンプルアイコンのポジション変更します
  /// </summary>
  /// <param name="pos"></param>
  public void SetIconPos(Vector2 pos)
	{
		icon_parent_.localPosition = new Vector3(pos.x, pos.y, 0f);
	}

  public void PushSort()
  {
    // Does nothing until Init has spawned the sort popup.
    if(sort_popup_ != null)
    {
      GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");

      sort_popup_.Open();
    }
  }

	protected override void OnBackKey()
	{
    // Without back_key_ the back key does nothing here.
    if(back_key_!=null)
    {
      back_key_();
    }
  }
}
