/*
 * Runs a two-tab select screen. Start creates the window with PrimaryPushUnit as tap handler,
 * shows costumes, adds the costume tab (index 0) and weapon tab (index 1), then runs the base
 * setup. Each tab button sets window_mode_, reloads the window items and calls ResetWindow, which
 * refills primary_unit_list_ from the window's current icons before Init.
 */
using UnityEngine;

public class MenuSelectIconUnitManager : MenuSelectUnitManager
{
  protected DataSystem data_system_;
	protected PoolSystem pool_system_;
  [SerializeField]
  protected MenuSelectWindowController window_;

  protected SelectWindowMode window_mode_ = SelectWindowMode.Costume;

  protected override void SelectUnit (GameObject primary, GameObject secondary)
	{
    // The tapped unit is deselected before the base class handles the selection.
    primary.GetComponent<MenuSelectUnit>().SetActive(false);

    base.SelectUnit(primary, secondary);
  }

  protected override void Start()
  {
    pool_system_ = GameSystem.instance.pool_system;
    data_system_ = GameSystem.instance.data_system;

    window_.CreateWindow(PrimaryPushUnit);
    window_.SetWindowItem(window_mode_);

    ResetWindow();

    CreateTub();

    window_.SetTabActive(0);

    // 共通生成を呼ぶ
    base.Start();
  }

  protected virtual void CreateTub()
  {
    // Creation order sets the tab indices that SetTabActive uses: costume 0, weapon 1.
    window_.CreateTab(PushCostumeButton, "common_costume", "common_tab_01");
		window_.CreateTab(PushWeaponButton, "common_weapon", "common_tab_02");
  }

  protected void ResetWindow()
  {
    // Cleared first so units from the previous tab's icons are not kept; each icon's collider is
    // re-enabled for taps.
    primary_unit_list_.Clear();
    foreach (var icon in window_.GetIconList())
    {
      primary_unit_list_.Add(icon.select_unit_);
      icon.SetBoxColliderEnabled(true);
    }

    Init();
  }

  /// <summary>
  /// 武器ボタン処理
  /// </summary>
  public virtual void PushWeaponButton()
  {
    window_mode_ = SelectWindowMode.Weapon;

    window_.SetWindowItem(window_mode_);

    window_.SetTabActive(1);

    ResetWindow();
  }

  
  /// <summary>
  /// コスチュームボタン処理
  /// </summary>
  public virtual void PushCostumeButton()
  {
    window_mode_ = SelectWindowMode.Costume;

    window_.SetWindowItem(window_mode_);

    window_.SetTabActive(0);

    ResetWindow();
  }
}
