/*
 * Drives one scrolling list of user plates over an endless scroll that reuses plate objects.
 * Initialize turns user-data callbacks into index callbacks and sets the item range and the empty
 * message; each reused plate is then filled from using_list_ by its real index, and a plate's
 * button tap sends that index back here to look the user up again. UpdateList swaps in a new list
 * later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FollowListControll : MonoBehaviour
{
  public enum FollowListType
  {
    Following,
    Recommended,
  }

  [SerializeField]
  UIScrollView                 scroll_body_;
  [SerializeField]
  Common.UI.EndlessScroll      endless_scroll_;
  [SerializeField]
  Common.UI.EndlessScrollElementController element_controller_;
  [SerializeField]
  UILabel message_on_empty;
  [SerializeField]
  string                       plate_button1_text_key_;
  /// <summary>
  /// Plate button 2 uses one key per list type, indexed by FollowListType: Following takes entry 0,
  /// Recommended entry 1.
  /// </summary>
  [SerializeField]
  List<string>                 plate_button2_text_keys_;

  List<FollowAPI.FollowCommonData>   using_list_;
  Action<int>                        
  on_tap_button_1_callback_;
  Action<int>
  on_tap_button_2_callback_;
  Action<int>
  on_tap_button_3_callback_;
  FollowListType
  list_type_;

  public void Initialize(
    List<FollowAPI.FollowCommonData> follow_user_list,
    string empty_message,
    Action<FollowAPI.FollowCommonData> on_tap_button_1,
    Action<FollowAPI.FollowCommonData> on_tap_button_2,
    Action<FollowAPI.FollowCommonData> on_tap_button_3,
    FollowListType list_type)
  {
    list_type_ = list_type;

    if (on_tap_button_1 != null)
    {
      // The wrappers read using_list_ at tap time, so after UpdateList a tap at index 2 resolves
      // against the new list.
      on_tap_button_1_callback_ = (plate_index) =>
      {
        on_tap_button_1(using_list_[plate_index]);
      };
    }
    else
    {
      on_tap_button_1_callback_ = null;
    }

    if (on_tap_button_2 != null)
    {
      on_tap_button_2_callback_ = (plate_index) =>
      {
        on_tap_button_2(using_list_[plate_index]);
      };
    }
    else
    {
      on_tap_button_2_callback_ = null;
    }

    if (on_tap_button_3 != null)
    {
      on_tap_button_3_callback_ = (plate_index) =>
      {
        on_tap_button_3(using_list_[plate_index]);
      };
    }
    else
    {
      on_tap_button_3_callback_ = null;
    }

    // Stores a copy, while UpdateList stores the list it is given.
    using_list_ = new List<FollowAPI.FollowCommonData>(follow_user_list);
    element_controller_.Initialize(
      UpdatePlateOnScroll,
      InitializePlateOnSpawned,
      string.Empty);
    // Range and empty message use the incoming list's count; an empty list shows message_on_empty.
    element_controller_.SetRange(0, follow_user_list.Count);
    
    message_on_empty.text = empty_message;
    message_on_empty.gameObject.SetActive(follow_user_list.Count == 0);
  }

  public void WarpTo(int target_index)
  {
    endless_scroll_.WarpTo(target_index);
  }

  public void UpdateList(List<FollowAPI.FollowCommonData> follow_user_list)
  {
    // Warps to the top only when the previous list was empty, so a refresh otherwise keeps the
    // scroll position.
    var first_setting = using_list_.Count == 0;

    using_list_ = follow_user_list;
    element_controller_.SetRange(0, follow_user_list.Count);

    if (first_setting)
    {
      endless_scroll_.WarpTo(0);
    }

    endless_scroll_.ForceUpdateItem();
    message_on_empty.gameObject.SetActive(follow_user_list.Count == 0);
  }

  /// <summary>
  /// Plates receive the callbacks once when spawned; button 3 gets no text key here.
  /// </summary>
  void InitializePlateOnSpawned(GameObject spawned_instance)
  {
    var controller = spawned_instance.GetComponent<FollowPlate>();
    controller.InitializeInstance(
      scroll_body_,
      on_tap_button_1_callback_,
      on_tap_button_2_callback_,
      on_tap_button_3_callback_,
      plate_button1_text_key_,
      plate_button2_text_keys_[(int)(list_type_)],
      null);
  }

  /// <summary>
  /// real_index is the position in using_list_ and also becomes the plate's id for its button taps.
  /// </summary>
  void UpdatePlateOnScroll(GameObject moved_object,
                           int wrap_index,
                           int real_index)
  {
    var controller = moved_object.GetComponent<FollowPlate>();
    controller.UpdateInformation(
      using_list_[real_index], real_index);
  }

  void OnSpawned()
  {
    using_list_ = null;
    on_tap_button_1_callback_ = null;
    on_tap_button_2_callback_ = null;
    return;
  }

}
