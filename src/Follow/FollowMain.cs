/*
 * Owns the follow menu: it keeps the followed and recommended user lists and the follower total,
 * spawns the tabbed main window and the found and detail windows in the pool group "Menu", and
 * routes list and search actions into one callback tagged with a UserAction. SpawnSetting must run
 * first, and the followed list must be set before ConstructUI, which reads its Count. After
 * construction the setters also refresh the status counts and the tab on screen. Tab ids 0, 1 and
 * 2 are the followed, recommended and search pages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using tm.Extensions;

namespace Follow
{
  public class FollowMain : MenuMainBase
  {
    public enum UserAction
    {
      Follow,
      UnFollow,
      Detail,
      Find,
    }

    const int kFollowing_tab_id   = 0;
    const int kRecommended_tab_id = 1;
    const int kFinding_tab_id     = 2;

    [Header("以下, りそーすだよ.")]
    [SerializeField] GameObject       follow_main_window_prefab_;
    [SerializeField] FollowSettings   follow_settings_prefab_;
    [SerializeField] FoundWindow      found_window_prefab_;
    [SerializeField] Transform        detail_window_prefab_;
    [SerializeField] string           message_no_following_;
    [SerializeField] string           message_no_recommended_;

    /// <summary>
    /// False until ConstructUI ends; while false the setters below only store data, because the
    /// status and list controls are not assigned yet.
    /// </summary>
    bool                              ui_constructed_ = false;
    List<FollowAPI.FollowCommonData>  following_users_list_;
    List<FollowAPI.FollowCommonData>  recommended_users_list_;
    int                               follower_count_;

    FollowSettings                    follow_setting_instance_;
    Common.UI.TabManagerForSpawn      follow_window_;
    FollowStatus                      follow_status_;
    FollowListControll                following_control_;
    FollowListControll                recommended_control_;
    FindFriendWindow                  search_window_;
    public FoundWindow                found_window_instance { get; private set; }
    public PlayerDetailWindow         detail_window_instance { get; private set; }

    /// <summary>
    /// Forwards subscriptions to the private delegate, which always holds at least its logging
    /// handler, so invoking it never hits a null delegate.
    /// </summary>
    public event Action<UserAction, FollowAPI.FollowCommonData>
    callback_for_wait_state
    {
      add
      {
        callback_for_wait_state_ += value;
      }
      remove
      {
        callback_for_wait_state_ -= value;
      }
    }

    /// <summary>
    /// Default handler logs the action and the data in green through the Green extension from
    /// tm.Extensions; subscribers are added after it.
    /// </summary>
    Action<UserAction, FollowAPI.FollowCommonData>
    callback_for_wait_state_ =
      (UserAction act, FollowAPI.FollowCommonData str)=>
      {
        Debug.Log((act.ToString()+": Friend Code = "+ str).Green());
        return;
      };
 
    /// <summary>
    /// Despawns the main window, then everything else in the Menu pool group, which includes the
    /// found and detail windows and the settings object.
    /// </summary>
    protected override void EndCallBack()
    {
      base.EndCallBack();
      DestructUI();
      GameSystem.instance.pool_system.DespawnAll("Menu");
    }

    /// <summary>
    /// The getter returns a copy, and the setter stores a sorted copy of its input.
    /// </summary>
    public List<FollowAPI.FollowCommonData> following_users
    {
      get
      {
        return new List<FollowAPI.FollowCommonData>(following_users_list_);
      }
      set
      {
        var buff = new List<FollowAPI.FollowCommonData>(value);
        // Descending by level: comparing level 3 with level 7 returns 7 - 3 = 4, positive, so the
        // level-7 user sorts first.
        buff.Sort((data1, data2) =>
        {
          return data2.level - data1.level;
        });

        if (ui_constructed_)
        {
          // The following count updates whenever the UI exists, but the list control is refreshed
          // only while its tab is showing; otherwise OnShownPageObject applies the stored list
          // later.
          follow_status_.num_following = buff.Count;
          if (follow_window_.current_tab_id == kFollowing_tab_id)
          {
            following_control_.UpdateList(buff);
          }
        }

        following_users_list_ = buff;
      }
    }

    public List<FollowAPI.FollowCommonData> recommended_users
    {
      get
      {
        return new List<FollowAPI.FollowCommonData>(recommended_users_list_);
      }
      set
      {
        var buff = new List<FollowAPI.FollowCommonData>(value);
        buff.Sort((data1, data2) =>
        {
          // Ascending by last_login, with the difference cast to int: values 100 and 250 give
          // -150, so 100 comes first.
          return (int)(data1.last_login-data2.last_login);
        });

        // Only the visible recommended tab is refreshed here; otherwise the list is applied when
        // the tab is shown.
        if (ui_constructed_ &&
            follow_window_.current_tab_id == kRecommended_tab_id)
        {
          recommended_control_.UpdateList(buff);
        }

        recommended_users_list_ = buff;
      }
    }

    public int follower_count
    {
      get { return follower_count_; }
      // Always stored, and copied to the status display only once the UI exists; ConstructUI
      // pushes the stored value itself.
      set
      {
        follower_count_ = value;
        if (ui_constructed_)
        {
          follow_status_.num_follower = value;
        }
      }
    }

    public FollowSettings follow_settings
    {
      get { return follow_setting_instance_; }
    }

    
    public void SpawnSetting()
    {
      var spawned_instance =
        pool_system.Spawn("Menu",
                          follow_settings_prefab_.transform,
                          Vector3.zero,
                          Quaternion.identity,
                          transform);
      follow_setting_instance_ = spawned_instance.GetComponent<FollowSettings>();
    }

    /// <summary>
    /// Needs follow_settings and following_users_list_ already set: it reads the window coordinate
    /// from the settings and the list's Count for the status.
    /// </summary>
    public void ConstructUI()
    {
      var parent_trans = prefab_manager_.GetAnchor(Anchor.Centor);
      var spawned_instance = 
        pool_system.Spawn("Menu",
                          follow_main_window_prefab_.transform,
                          Vector3.zero,
                          Quaternion.identity,
                          parent_trans);
      spawned_instance.localPosition = follow_settings.ui_settings.main_window_coord_;
      spawned_instance.localScale    = Vector3.one;
      follow_window_ = spawned_instance.GetComponent<Common.UI.TabManagerForSpawn>();
      follow_status_ = spawned_instance.GetComponent<FollowStatus>();
      follow_window_.Initialize(OnSpawnedPageObject,
                                OnShownPageObject,
                                null,
                                null);

      follow_status_.Initialize();
      follow_status_.num_follower  = follower_count_;
      follow_status_.num_following = following_users_list_.Count;

      var found_window_instance =
        pool_system.Spawn("Menu",
                          found_window_prefab_.transform,
                          Vector3.zero,
                          Quaternion.identity,
                          parent_trans);
      found_window_instance.transform.localPosition = Vector3.zero;
      // The found window starts with a y scale of 0, and the two-argument Vector3 sets z to 0 as
      // well; the detail window below starts at scale zero on all axes.
      found_window_instance.transform.localScale    = new Vector3(1.0f, 0.0f);
      this.found_window_instance =
        found_window_instance.GetComponent<FoundWindow>();

      var detail_window_instance =
        pool_system.Spawn("Menu",
                          detail_window_prefab_.transform,
                          Vector3.zero,
                          Quaternion.identity,
                          parent_trans);
      detail_window_instance.transform.localPosition = Vector3.zero;
      detail_window_instance.transform.localScale    = new Vector3(0.0f,0.0f,0.0f);
      this.detail_window_instance =
        detail_window_instance.GetComponent<PlayerDetailWindow>();

      ui_constructed_ = true;
    }

    public void DestructUI()
    {
      pool_system.Despawn("Menu", follow_window_.transform, 0.0f);
    }

    /// <summary>
    /// Each list page gets a copy of its list through the getters and scrolls to the top; followed
    /// users get detail and unfollow buttons, recommended users detail and follow, and button 3
    /// gets null.
    /// </summary>
    void OnSpawnedPageObject(int index, GameObject page_object)
    {
      switch (index)
      {
        case kFollowing_tab_id:
          following_control_ = page_object.GetComponent<FollowListControll>();
          following_control_.Initialize(
            following_users,
            message_no_following_,
            ShowDetail,
            UnfollowUser,
            null,
            FollowListControll.FollowListType.Following
          );
          following_control_.WarpTo(0);
          break;
        case kRecommended_tab_id:
          recommended_control_ = page_object.GetComponent<FollowListControll>();
          recommended_control_.Initialize(
            recommended_users,
            message_no_recommended_,
            ShowDetail,
            FollowUser,
            null,
            FollowListControll.FollowListType.Recommended
          );
          recommended_control_.WarpTo(0);
          break;
        case kFinding_tab_id:
          search_window_ = page_object.GetComponent<FindFriendWindow>();
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Runs when a tab is shown: list tabs are refreshed from the stored sorted lists, and the
    /// search page is given FindUser as its handler.
    /// </summary>
    void OnShownPageObject(int index, GameObject page_object)
    {

      switch (index)
      {
        case kFollowing_tab_id:
          following_control_.UpdateList(following_users_list_);
          break;
        case kRecommended_tab_id:
          recommended_control_.UpdateList(recommended_users_list_);
          break;
        case kFinding_tab_id:
          search_window_.Initialize(FindUser);
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// FollowUser, UnfollowUser and ShowDetail pass the tapped user's data with a matching
    /// UserAction to the shared callback.
    /// </summary>
    void FollowUser(FollowAPI.FollowCommonData target_data)
    {
      callback_for_wait_state_(UserAction.Follow, target_data);
    }

    void UnfollowUser(FollowAPI.FollowCommonData target_data)
    {
      callback_for_wait_state_(UserAction.UnFollow, target_data);
    }


    void ShowDetail(FollowAPI.FollowCommonData target_data)
    {
      callback_for_wait_state_(UserAction.Detail, target_data);
    }

    /// <summary>
    /// A search has no user data yet, so a fresh FollowCommonData carrying only the typed friend
    /// code is sent with UserAction.Find.
    /// </summary>
    void FindUser(string target_friend_code)
    {
      var data = new FollowAPI.FollowCommonData();
      data.friend_code = target_friend_code;
      callback_for_wait_state_(UserAction.Find, data);
    }

    PoolSystem pool_system
    { get { return GameSystem.instance.pool_system; } }

    /// <summary>
    /// The back key plays a sound effect and sends the BackButton event to the main state
    /// controller.
    /// </summary>
    protected override void InitializeBackKey()
    {
      GameSystem.instance.button_system.back_key.Push
      (
        ()=> {
          GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);
          state_manager_.main_state_controller.NextCallback("BackButton");
        }
      );
    }
  }
}
