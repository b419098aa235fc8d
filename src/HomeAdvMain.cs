/*
 * Builds the home adventure scene's controllers at startup and wires them to each other. Start
 * instantiates the background, message, adventure, Lua-adventure and home-event prefabs as
 * children of this object. It then gives the background and message controllers the UI anchor
 * objects and gives the adventure controllers their peers and camera. The event object's
 * HomeEventLuaControl gets a back-reference to this component, and its HomeSceneCtrl gets the room
 * camera. The accessors expose these instances to other code and return null until Start has run.
 */
using UnityEngine;

/// <summary>
/// ADVシーン
/// 
/// 2014/11/20
/// </summary>
public class HomeAdvMain : MonoBehaviour
{
    #region 変数宣言
    [SerializeField, Header("AnimaRoot内 のカメラスクリプトへの参照")]
    private HomeRoomCamera home_room_camera_;

    private HomeSceneCtrl home_scene_ctrl_;

    private BgCtrl bg_ctrl_;
    private MessageCtrl message_ctrl_;
    private AdventureCtrl adv_ctrl_;
    private AdventureLuaCtrl adv_lua_ctrl_;
    private HomeEventCtrl home_event_ctrl_;

    // アタッチするプレファブ
    [SerializeField]
    private BgCtrl bg_ctrl_prefab_;
    [SerializeField]
    private MessageCtrl message_ctrl_prefab_;
    [SerializeField]
    private AdventureCtrl adv_ctrl_prefab_;
    [SerializeField]
    private AdventureLuaCtrl adv_lua_ctrl_prefab_;
    [SerializeField]
    private HomeEventCtrl home_event_ctrl_prefab;

    [SerializeField, Header("ADVウィンドウで使うカメラのRootオブジェクト参照")]
    private GameObject adv_camera_body_;

    //ADVウィンドウで使うカメラの各種アンカー参照
    [SerializeField, Header("ADVウィンドウで使うカメラの各種アンカー参照")]
    private GameObject UITop_;
    [SerializeField]
    private GameObject UITopRight_;
    [SerializeField]
    private GameObject UITopLeft_;
    [SerializeField]
    private GameObject UICenter_;
    [SerializeField]
    private GameObject UIBottom_;
    [SerializeField]
    private GameObject UIBottomCenter_;
    #endregion

    #region アクセサ
    /// <summary>
    /// Returns the HomeSceneCtrl taken from the event prefab instance in Start.
    /// </summary>
    public HomeSceneCtrl home_scene_ctrl { get { return home_scene_ctrl_; } }
    public HomeEventCtrl home_event_ctrl { get { return home_event_ctrl_; } }

    public BgCtrl bg_ctrl { get { return bg_ctrl_; } }
    public MessageCtrl message_ctrl { get { return message_ctrl_; } }
    public AdventureCtrl adv_ctrl { get { return adv_ctrl_; } }
    public AdventureLuaCtrl adv_lua_ctrl { get { return adv_lua_ctrl_; } }
    #endregion

    #region 初期化
    private void Start()
    {
        // プレファブ生成
        bg_ctrl_ = Instantiate(bg_ctrl_prefab_) as BgCtrl;
        // SetParent with worldPositionStays false keeps each prefab's local transform relative to
        // this object.
        bg_ctrl_.transform.SetParent(transform, false);
        message_ctrl_ = Instantiate(message_ctrl_prefab_) as MessageCtrl;
        message_ctrl_.transform.SetParent(transform, false);
        adv_ctrl_ = Instantiate(adv_ctrl_prefab_) as AdventureCtrl;
        adv_ctrl_.transform.SetParent(transform, false);
        adv_lua_ctrl_ = Instantiate(adv_lua_ctrl_prefab_) as AdventureLuaCtrl;
        adv_lua_ctrl_.transform.SetParent(transform, false);
        // All five instances exist before the wiring below, which only hands their references to
        // one another.
        home_event_ctrl_ = Instantiate(home_event_ctrl_prefab) as HomeEventCtrl;
        home_event_ctrl_.transform.SetParent(transform, false);

        // 背景制御
        bg_ctrl_.rootMain = UICenter_;
        // The main and sub background roots both point to the center anchor.
        bg_ctrl_.rootSub = UICenter_;

        // メッセージ制御
        message_ctrl_.UITop = UITop_;
        message_ctrl_.UITopRight = UITopRight_;
        message_ctrl_.UITopLeft = UITopLeft_;
        message_ctrl_.UICenter = UICenter_;
        message_ctrl_.UIBottom = UIBottom_;
        message_ctrl_.UIBottomCenter = UIBottomCenter_;

        // ADV
        adv_ctrl_.bg_ctrl = bg_ctrl_;
        adv_ctrl_.message_ctrl = message_ctrl_;
        // The adventure controller gets the same background and message instances created above,
        // plus the ADV camera root.
        adv_ctrl_.camera_main = adv_camera_body_;

        // ADV_lua
        adv_lua_ctrl_.adventure_ctrl = adv_ctrl_;
        adv_lua_ctrl_.message_ctrl = message_ctrl_;

        home_event_ctrl_.adventure_main = this;
        // The home-event prefab must also carry HomeEventLuaControl and HomeSceneCtrl, or these
        // lookups return null and the next lines throw.
        home_event_ctrl_.gameObject.GetComponent<HomeEventLuaControl>().adventure_main = this;
        home_scene_ctrl_ = home_event_ctrl_.gameObject.GetComponent<HomeSceneCtrl>();
        home_scene_ctrl_.home_camera_ = home_room_camera_;

    }
    #endregion
}
