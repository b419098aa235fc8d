/*
 * Builds the home screen's UI when spawned. It registers with HomeMain, spawns the status bar,
 * user data panels, banner and coordination button from the pool under their anchors, and gives
 * each a MenuMoveAnimation kept in anim_list_. WaitInitialized spawns the launcher menu, waits for
 * its package data, may show the notice web view, then plays the slide-in. PlayReverseAnimation
 * turns colliders off at once, and WaitAnimation turns them back on only after the launcher
 * animation ends while in_launcher_ is true. is_anim_end tells callers when a play or reverse has
 * settled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeUIManager : MenuPrefabBase
{
  PoolSystem pool_;
  MenuLauncherManager launcher_manager_;
  HomeBanner home_banner_;
  public MenuHomeStatus home_status_bar_;
  /// <summary>
  /// True after a forward play and false after a reverse; WaitAnimation reads it to decide whether
  /// to re-enable colliders.
  /// </summary>
  private bool in_launcher_;
  private bool is_anim_end_ = false;
  private MenuPrefabManager menu_prefab_manager_;

  [HeaderAttribute("----- spawn_object -----")]
  [SerializeField] Transform status_bar_;
  [SerializeField] Transform banner;
	[SerializeField] Transform menu_coordination_button_;
  [SerializeField] ComprehensiveMenu comprehensive_menu_;
  [SerializeField] Transform Launcher_;   
  List<Transform> spawn_list_ = new List<Transform>();
	List< MenuMoveAnimation>  anim_list_ = new List< MenuMoveAnimation>();
  List<BoxCollider> collider_list_ = new List<BoxCollider>();
  [SerializeField] List<Transform> user_data_ = new List<Transform>();

  [HeaderAttribute("----- object_position -----")]
  [SerializeField] Vector3 status_bar_pos_ = Vector3.zero;
  [SerializeField] List<Vector3> user_data_pos_ = new List<Vector3>();
  [SerializeField] Vector3 banner_pos_ = Vector3.zero;
	[SerializeField] Vector3 menu_coordination_button_pos = Vector3.zero;

  [HeaderAttribute("----- animation_param -----")]
  [SerializeField] anim_param_ status_bar_anim_param_ = new anim_param_();
  [SerializeField] List<anim_param_> user_data_anim_param_ = new List<anim_param_>();
  [SerializeField] anim_param_ banner_anim_param_ = new anim_param_();
  [SerializeField] anim_param_ menu_coordination_button_anim_param_ = new anim_param_();

  public MenuLauncherManager launcher_manager { get { return this.launcher_manager_; } }
  public bool in_launcher { get { return this.in_launcher_; } }
  public bool is_anim_end { get { return this.is_anim_end_; } }

  void OnSpawned()
  {
    HomeMain main = MenuMainBase.current_scene_main as HomeMain;
    main.SetHomeUIManager(this);
    // prefab_manager_ must be stored before the Create methods run, since they all attach to its
    // anchors.
    this.menu_prefab_manager_ = main.prefab_manager_;

    this.pool_ = GameSystem.instance.pool_system;

    // The lists are cleared on each spawn so a pooled reuse starts empty instead of stacking
    // entries from an earlier spawn.
    collider_list_.Clear();
    anim_list_.Clear();
    spawn_list_.Clear();
    
    CreateStarusBar();
    CreateUserData();
    CreateBannar();
		CreateMenuCoordinationButton();
    
    StartCoroutine(WaitInitialized());
  }

  private IEnumerator WaitInitialized()
  {
    CreateLauncher();

    // The notice and the slide-in are held back until the launcher manager reports its package
    // data as loaded.
    while(!launcher_manager_.get_package_end)
    {
      yield return null;
    }

    CheckNotice();

    PlayAnimation();

    yield break;
  }

  private void CheckNotice()
  {
    // Shown only when the flag is set and the newbie tutorial is not running; the flag is cleared
    // and saved first so the notice appears once, and buttons stay in Popup until CloseNotice sets
    // them back to Normal.
    if (GameSystem.instance.data_system.user_param.notice_view_flg && !GameSystem.instance.tutorial_system.is_newbie_tutorial)
    {
      GameSystem.instance.data_system.user_param.notice_view_flg = false;
      GameSystem.instance.data_system.SaveParam();
      GameSystem.instance.button_system.state = ButtonState.Popup;
      GameSystem.instance.web_view_system.close_call_back = CloseNotice;
      Utility.OpenInformationWebView();
    }
  }

  public void CloseNotice()
  {
    GameSystem.instance.button_system.state = ButtonState.Normal;
  }

  private void CreateStarusBar()
  {
    Transform player_status = pool_.Spawn("Menu", status_bar_, Vector3.zero, Quaternion.identity);
    player_status.parent = menu_prefab_manager_.GetAnchor(Anchor.TopLeft);
    player_status.localPosition = status_bar_pos_;
    player_status.localScale = Vector3.one;
    
    MenuMoveAnimation move_anim = player_status.gameObject.AddComponent<MenuMoveAnimation>() as MenuMoveAnimation;
    move_anim.SetParam(status_bar_anim_param_.param_start_, status_bar_anim_param_.param_end_, status_bar_anim_param_.axis_);

    home_status_bar_ = player_status.GetComponent<MenuHomeStatus>();
    
    spawn_list_.Add(player_status);
    anim_list_.Add(move_anim);
  }
  
  private void CreateUserData() 
  {
    // user_data_pos_ and user_data_anim_param_ are read with the same index, so both need at least
    // as many entries as user_data_.
    for (int i = 0; i < user_data_.Count; ++i) 
    {
      Transform user_data = pool_.Spawn("Menu", user_data_[i], Vector3.zero, Quaternion.identity);
      user_data.parent = menu_prefab_manager_.GetAnchor(Anchor.TopRight);
      user_data.name = user_data_[i].name;
      user_data.localPosition = user_data_pos_[i];
      user_data.localScale = Vector3.one;
      
      MenuMoveAnimation move_anim = user_data.gameObject.AddComponent<MenuMoveAnimation>() as MenuMoveAnimation;
      move_anim.SetParam(user_data_anim_param_[i].param_start_, user_data_anim_param_[i].param_end_, user_data_anim_param_[i].axis_);

      // Only panels with a BoxCollider somewhere below them join the collider list that
      // SetCollider toggles.
      BoxCollider new_coll = user_data.GetComponentInChildren<BoxCollider>();
      if (new_coll != null) {
        collider_list_.Add(new_coll);
      }
    
      spawn_list_.Add(user_data);
      anim_list_.Add(move_anim);
    }
  }

  private void CreateBannar() 
  {
    Transform bannar = pool_.Spawn("Menu", banner, Vector3.zero, Quaternion.identity);
    bannar.parent = menu_prefab_manager_.GetAnchor(Anchor.BottomLeft);
    bannar.localPosition = banner_pos_;
    bannar.localScale = Vector3.one;

    MenuMoveAnimation move_anim = bannar.gameObject.AddComponent<MenuMoveAnimation>() as MenuMoveAnimation;
    move_anim.SetParam(banner_anim_param_.param_start_, banner_anim_param_.param_end_, banner_anim_param_.axis_);

    home_banner_ = bannar.GetComponent<HomeBanner>();

    spawn_list_.Add(bannar);
    anim_list_.Add(move_anim);

    // Initialize runs after the banner has been added to both lists and passes this manager to the
    // banner.
    home_banner_.Initialize(this);
  }

  private void CreateMenuCoordinationButton()
  {
    Transform menu_coordination_button = pool_.Spawn("Menu", menu_coordination_button_, Vector3.zero, Quaternion.identity);
    menu_coordination_button.parent = menu_prefab_manager_.GetAnchor(Anchor.TopRight);
    menu_coordination_button.localPosition = menu_coordination_button_pos;
    menu_coordination_button.localScale = Vector3.one;
    menu_coordination_button.name = "CoordinationBuuton";

    MenuMoveAnimation move_anim = menu_coordination_button.gameObject.AddComponent<MenuMoveAnimation>() as MenuMoveAnimation;
    move_anim.SetParam(menu_coordination_button_anim_param_.param_start_, menu_coordination_button_anim_param_.param_end_, menu_coordination_button_anim_param_.axis_);

    BoxCollider new_coll = menu_coordination_button.GetComponent<BoxCollider>();
    collider_list_.Add(new_coll);

    MenuPrefabButton prefab_button = menu_coordination_button.GetComponent<MenuPrefabButton>();
    // Pushing the spawned button calls PushCoordinationBuuton on this manager.
    prefab_button.call_back_ = PushCoordinationBuuton;

    spawn_list_.Add(menu_coordination_button);
    anim_list_.Add(move_anim);
  }

  private void CreateLauncher()
  {
    Transform launcher_menu = pool_.Spawn("Menu", Launcher_, Vector3.zero, Quaternion.identity);
    launcher_menu.parent = menu_prefab_manager_.GetAnchor(Anchor.BottomRight);
    launcher_menu.localPosition = Vector3.zero;
    launcher_menu.localScale = Vector3.one;

    launcher_manager_ = launcher_menu.GetComponent<MenuLauncherManager>();
    // CallBack is handed over so a launcher selection becomes NextState with the given state name.
    launcher_manager_.SetLaucherData(CallBack);

    // The launcher is kept out of anim_list_; its animations run through LauncherPlayAnimation and
    // LauncherReverseAnimation instead.
    spawn_list_.Add(launcher_menu);
  }

  public void PlayAnimation()
  {
    // is_anim_end_ goes false at once and only WaitAnimation sets it true again.
    this.is_anim_end_ = false;
      this.WaitPlayAnimation();
  }

  private void WaitPlayAnimation()
  {
    foreach (MenuMoveAnimation anim in anim_list_)
    {
      anim.play();
    }

    launcher_manager_.LauncherPlayAnimation();

    in_launcher_ = true;

    StartCoroutine(WaitAnimation());
  }

  public void PlayReverseAnimation()
  {
    this.is_anim_end_ = false;

    foreach (MenuMoveAnimation anim in anim_list_)
    {
      anim.reverse();
    }
    
    launcher_manager_.LauncherReverseAnimation();

    in_launcher_ = false;

    // Colliders on the panels, launcher and banner go off before the reverse animation runs, so
    // nothing can be pressed while the UI leaves.
    SetCollider(false);
    launcher_manager_.SetCollider(false);
    home_banner_.SetCollider(false);

    StartCoroutine(WaitAnimation());
  }

  private IEnumerator WaitAnimation()
  {
    while (true)
    {
      // Only the launcher's end flag is checked, not the panel animations, and one more frame
      // passes before colliders are restored.
      if (launcher_manager_.is_anim_end)
      {
        break;
      }

      yield return null;
    }

    yield return null;

    if (in_launcher_)
    {
      SetCollider(true);
      launcher_manager_.SetCollider(true);
      home_banner_.SetCollider(true);
    }

    this.is_anim_end_ = true;
    yield break;
  }

  public void SetCollider(bool value)
  {
    foreach(BoxCollider col in collider_list_)
    {
      col.enabled = value;
    }
  }

  public void CallBack(string state_name)
  {
    NextState(state_name);
  }
  
	public  void  PushCoordinationBuuton(string text)
	{
  	PoolSystem pool = GameSystem.instance.pool_system;
    
    // Spawned under the centre anchor with a y scale of 0, so it starts collapsed vertically.
    Transform com_win = pool.Spawn("Menu", comprehensive_menu_.transform, MenuMainBase.current_scene_main.prefab_manager_.GetAnchor(Anchor.Centor));
		com_win.localPosition = Vector3.zero;
    com_win.localScale = new Vector3(1, 0, 1);
	}

	// inspectorで表示されるクラス
	[System.Serializable]
	private class anim_param_
	{
		/// <summary>
		/// Start and end values and the axis index handed to MenuMoveAnimation.SetParam for one
		/// panel.
		/// </summary>
		public float param_start_;
		public float param_end_;
		public int axis_;
	}
}
