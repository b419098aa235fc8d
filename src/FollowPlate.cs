/*
 * One row of a user list: it shows a user's weapon and costume icons, name, rank and last login,
 * and up to three buttons. The icons are instantiated once in Awake; InitializeInstance wires
 * callbacks and button text, and UpdateInformation refills the row and records the index that each
 * button tap reports to its callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FollowPlate : MonoBehaviour
{
  protected void Awake()
  {
    weapon_icon_instance_ =
      InstantiateWrapper(weapon_icon_original_, weapon_icon_parent_);
    costume_icon_instance_ =
      InstantiateWrapper(costume_icon_original_, costume_icon_parent_);
    return;
  }

  /// <summary>
  /// Clones obj under parent at local origin and unit scale, then raises the depth of every
  /// UIWidget in the clone by 20, so a widget at depth 5 ends up at 25.
  /// </summary>
  protected T InstantiateWrapper<T>(T obj, Transform parent) where T : Component
  {
    var instance = Instantiate(obj) as T;
    var instance_transform = instance.transform;
    instance_transform.parent       = parent;
    instance_transform.localPosition = Vector3.zero;
    instance_transform.localScale    = Vector3.one;

    foreach (var widget in instance.GetComponentsInChildren<UIWidget>())
    {
      widget.depth += 20;
    }
    return instance;
  }

  /// <summary>
  /// Resets the id to -1 and clears the first two callbacks; OnSpawned and OnDespawned both call
  /// it.
  /// </summary>
  void InitParam()
  {
    plate_id = -1;
    callback_button_1_ = null;
    callback_button_2_ = null;
    return;
  }

  void OnSpawned()
  {
    InitParam();
    return;
  }

  void OnDespawned()
  {
    InitParam();
    return;
  }
  

  [SerializeField]
  protected MenuEquipIcon
  weapon_icon_original_;
  protected MenuEquipIcon
  weapon_icon_instance_;
  [SerializeField]
  protected Transform
  weapon_icon_parent_;

  [SerializeField]
  protected MenuEquipIcon
  costume_icon_original_;
  protected MenuEquipIcon
  costume_icon_instance_;
  [SerializeField]
  protected Transform
  costume_icon_parent_;

  [SerializeField]
  protected UILabel                 
  user_name_label_;
  [SerializeField]
  protected LocalizeUILabel                 
  rank_localizer_;
  [SerializeField]
  protected UILabel                 
  last_login_label_;
  [SerializeField]
  protected List<MenuDragScrollView> drag_scroll_view_list_;

  protected Action<int>
  callback_button_1_;
  protected Action<int>
  callback_button_2_;
  protected Action<int>
  callback_button_3_;

  [SerializeField]
  protected GameObject
  button_1;
  [SerializeField]
  protected GameObject
  button_2;
  [SerializeField]
  protected GameObject
  button_3;

  [SerializeField]
  protected LocalizeUILabel
  localize_label_1_;
  [SerializeField]
  protected LocalizeUILabel
  localize_label_2_;
  [SerializeField]
  protected LocalizeUILabel
  localize_label_3_;
 
  /// <summary>
  /// Stays -1 until UpdateInformation assigns the list index.
  /// </summary>
  protected int plate_id = -1;

  public void InitializeInstance(
    UIScrollView    parent_scroll,
    Action<int>     on_tap_button1,
    Action<int>     on_tap_button2,
    Action<int>     on_tap_button3,
    string          text_key_button_1,
    string          text_key_button_2,
    string          text_key_button_3
  )
  {
    // Points every drag handler at the list's scroll view when both exist.
    if (parent_scroll != null && !drag_scroll_view_list_.IsNullOrEmpty())
    {
      foreach (var drag_scroll in drag_scroll_view_list_)
      {
        drag_scroll.scrollView = parent_scroll;
      }
    }

    // Each button present stores its callback and label key and is shown only when the callback is
    // non-null; in FollowMain's lists button 3 always gets null and stays hidden.
    if (button_1 != null)
    {
      callback_button_1_    = on_tap_button1;
      localize_label_1_.Key = text_key_button_1;
      button_1.SetActive(on_tap_button1 != null);
    }

    if (button_2 != null)
    {
      callback_button_2_    = on_tap_button2;
      localize_label_2_.Key = text_key_button_2;
      button_2.SetActive(on_tap_button2 != null);
    }

    if (button_3 != null)
    {
      callback_button_3_ = on_tap_button3;
      // Only the third label may be absent.
      if(localize_label_3_ != null)
      {
        localize_label_3_.Key = text_key_button_3;
      }
      button_3.SetActive(on_tap_button3 != null);
    }
  }

  /// <summary>
  /// Icons get item id, level and rarity; the rank text is the level after "RANK ", so level 12
  /// shows "RANK 12", and last_login is formatted by Seven.ConvertUnixTimeToTime with the Before
  /// pattern.
  /// </summary>
  public virtual void UpdateInformation(
    FollowAPI.FollowCommonData data, int plate_id)
  {
    weapon_icon_instance_.InitIcon
    (
      data.weapon_item_id,
      data.weapon_level,
      data.weapon_rarity
    );

    costume_icon_instance_.InitIcon
    (
      data.costume_item_id,
      data.costume_level,
      data.costume_rarity
    );

    this.plate_id       = plate_id;
    user_name_label_.text     = data.name;
    rank_localizer_.SetText("RANK "+data.level.ToString());
    last_login_label_.text    = 
      Seven.ConvertUnixTimeToTime(data.last_login, Seven.TextPattern.Before);

  }

  /// <summary>
  /// Each PushButton sends plate_id, the list index, to its callback; FollowListControll maps it
  /// back to the user data.
  /// </summary>
  void PushButton1()
  {
    callback_button_1_(plate_id);
  }

  void PushButton2()
  {
    callback_button_2_(plate_id);
  }

  void PushButton3()
  {
    callback_button_3_(plate_id);
  }
}
