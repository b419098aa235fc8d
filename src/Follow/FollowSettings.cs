/*
 * Holds the follow screen's inspector-set values on one component: a window position, the unit
 * passed to list requests, and text keys grouped by screen area. FollowMain spawns it and the
 * states reach it through follow_settings; the nested classes are plain serialized data with
 * read-only properties on top.
 */
using UnityEngine;
using System;

namespace Follow
{
  // フォローの設定まとめ クラス
  public class FollowSettings : MonoBehaviour
  {
    /// <summary>
    /// The three groups are set in the inspector and only exposed through the getters below.
    /// </summary>
    [SerializeField]
    UISettings ui_settings_;
    [SerializeField]
    ApiSettings api_settings_;
    [SerializeField]
    TextKeys text_keys_;

    public UISettings ui_settings
    {
      get { return ui_settings_; }
    }

    public ApiSettings api_settings
    {
      get { return api_settings_; }
    }

    public TextKeys text_keys
    {
      get { return text_keys_; }
    }
  }

  [System.Serializable]
  public class UISettings
  {
    /// <summary>
    /// Local position given to the spawned main window in FollowMain.ConstructUI.
    /// </summary>
    public Vector3                               main_window_coord_;
  }

  [System.Serializable]
  public class ApiSettings
  {
    /// <summary>
    /// Passed as the second argument of both the followed-list and recommended-list requests in
    /// FollowInitializeState.
    /// </summary>
    public int                                   following_list_unit_;
  }

  [System.Serializable]
  public class TextKeys
  {
    /// <summary>
    /// Inside TextKeys, the names Common and Follow refer to the nested classes below, not to the
    /// namespaces of the same names.
    /// </summary>
    [SerializeField]
    Common common_keys_;
    [SerializeField]
    Window window_keys_;
    [SerializeField]
    Plate plate_keys_;
    [SerializeField]
    FindTab find_tab_keys_;
    [SerializeField]
    Follow follow_keys_;
    [SerializeField]
    Unfollow unfollow_keys_;
    [SerializeField]
    Detail detail_keys_;
    [SerializeField]
    Finding finding_keys_;

    public Common common
    {
      get { return common_keys_; }
    }

    public Window window
    {
      get { return window_keys_; }
    }

    public Plate plate
    {
      get { return plate_keys_; }
    }

    public FindTab find_tab
    {
      get { return find_tab_keys_; }
    }
    
    public Follow follow
    {
      get { return follow_keys_; }
    }
  
    public Unfollow unfollow
    {
      get { return unfollow_keys_; }
    }
  
    public Detail detail
    {
      get { return detail_keys_; }
    }

    public Finding finding
    {
      get { return finding_keys_; }
    }

    [System.Serializable]
    public class Common
    {
      public string                              follow_;
    }

    [System.Serializable]
    public class Window
    {
      public string                              message_no_following_;
      public string                             message_no_recommended_;
      public string                              following_list_;
      public string                              recommended_list_;
    }

    [System.Serializable]
    public class Plate
    {
      public string                              last_login_;
      public string                                             rank_;
      public string                                           detail_;
      public string                                        do_follow_;
      public string                                      do_unfollow_;
    }

    [System.Serializable]
    public class FindTab
    {
      public string                              your_id_;
      public string                       find_by_code_;
      public string                        start_finding_;
    }

    [System.Serializable]
    public class Follow
    {
      /// <summary>
      /// FollowFollowState uses follow_result_title_ and follow_succeeded_ as the header and body
      /// keys of its success popup.
      /// </summary>
      public string                follow_agreement_title_;
      public string                 follow_agreement_body_;
      public string                      follow_result_title_;
      public string                           follow_succeeded_;
      public string                              follow_failed_;
      public string               follow_failed_max_following_;
      public string                       follow_failed_unfound_;
      public string            follow_failed_already_followed_;
    }

    [System.Serializable]
    public class Unfollow
    {
      /// <summary>
      /// These keys drop the follow_ prefix and match the Follow group's layout except that there
      /// is no max-following case.
      /// </summary>
      public string                         agreement_title_;
      public string                          agreement_body_;
      public string                               result_title_;
      public string                                    succeeded_;
      public string                                       failed_;
      public string                         failed_unfound_;
      public string                failed_already_unfollowed_;
    }

    /// <summary>
    /// Has no fields, so detail_keys_ carries no keys.
    /// </summary>
    [System.Serializable]
    public class Detail
    {
    }

    [System.Serializable]
    public class Finding
    {
      /// <summary>
      /// Keys for a search outcome: a title and messages for a found and a missing user.
      /// </summary>
      public string                               result_title_;
      public string                            user_was_found_;
      public string                        user_was_not_found_;
    }
  }

}
