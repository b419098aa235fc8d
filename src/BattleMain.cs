/*
 * Serves as the battle scene's hub, exposing its serialized components through read-only
 * properties and forwarding the UI camera and auto-play flag to the assigned ui_control. At
 * startup it prepares shared spawn pools. It also decides from the current wave type whether a
 * chain bonus applies.
 */
using UnityEngine;

public class BattleMain : MonoBehaviour
{
    /// <summary>
    /// チェインボーナスが有効か
    /// </summary>
    /// <returns></returns>
    public bool EnabledChainBonus()
    {
        // Boss waves read the boss package id, and every other wave type reads the normal one; an
        // id of 0 means no package, so the bonus is off.
        if ( GameSystem.instance.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss )
        {
            if ( GameSystem.instance.data_system.data_param.chain_bonus_package_id_boss == 0 )
            {
                return false;
            }
        }
        else
        {
            if ( GameSystem.instance.data_system.data_param.chain_bonus_package_id_normal == 0 )
            {
                return false;
            }
        }
        
        
        
        return true;
    }

    [SerializeField]
    private BattleModelRoot model_root_;
    [SerializeField]
    private MayaCamera maya_camera_;
    [SerializeField]
    private BattleStateManager battle_state_;
    [SerializeField]
    private BattleEffectControl effect_control_;
    [SerializeField]
    private BattleSystemManager battle_system_manager_;
    [SerializeField]
    private GameObject body_;
    [SerializeField]
    private BattleDebugSystem battle_debug_system_;
    [SerializeField]
    private SpinePlayer spine_;

    private SceneState scene_state_;

    public Transform ui_body_;

    // UI Cameraを取得
    public Camera ui_camera
    {
        get { return ui_control.ui_camera; }
    }

    public BattleModelRoot model_root {
        get { return model_root_; }
    }

    public BattleEffectControl effect_control
    {
        get { return effect_control_; }
    }

    public BattleSystemManager battle_system_control
    {
        get { return battle_system_manager_; }
    }

    /// <summary>
    /// Has no serialized source and is assigned from outside; ui_camera and play_auto dereference
    /// it, so it must be set before they are used.
    /// </summary>
    public BattleUIControl ui_control { set; get; }

    public bool play_auto
    {
        get { return ui_control.battle_speed_control.play_auto; }
        set { ui_control.battle_speed_control.play_auto = value; }
    }

    public MayaCamera maya_camera
    {
        get { return maya_camera_; }
    }

    public BattleStateManager battle_state
    {
        get { return battle_state_; }
    }

    public BattleDebugSystem battle_debug_system
    {
        get { return battle_debug_system_; }
    }

    public SceneState scene_state
    {
        get { return scene_state_; }
        set { scene_state_ = value; }
    }

    public SpinePlayer spine
    {
        get { return spine_; }
    }

    // Use this for initialization
    void Start()
    {
        body_.SetActive(true);
        GameSystem.instance.common_resources.SetCharacterSpawnPool();
        // Creates the BackGround tag that BattleBackGroundControl spawns and despawns under,
        // alongside tags for drop items and menus.
        GameSystem.instance.pool_system.CreateTag("BackGround");
        GameSystem.instance.pool_system.CreateTag("DropItem");
        GameSystem.instance.pool_system.CreateTag("Menu");
    }
}
