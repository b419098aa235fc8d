/*
 * Manages the backdrop of a quest scene, which is shown through a ScreenCaptureTexture. It loads a
 * map prefab or a flat texture from the quest asset bundle, loads character and item models
 * through QuestCharacterCtrl and QuestItemCtrl, and runs the wipe and scene-in transitions. Each
 * public loader starts a coroutine that clears is_load_ or is_end_, waits frame by frame for a
 * controller's completion flag, then sets the flag again, so callers poll those properties. Every
 * coroutine shares the two flags, so overlapping calls report whichever one finished last. Most
 * character and item methods just forward to the controllers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestSceneObj : MonoBehaviour
{
    private GameSystem          game_system_;
    private AssetsDataLoad      assets_data_load_;
    /// <summary>
    /// Horizontal position of the shift effect during a wipe; inSceneCoroutine compares it with 600
    /// to time the scene-in.
    /// </summary>
    private float               wipe_pos_ = 900.0f;
                                                    
    private bool                is_end_;
    private bool                is_load_;
    private Texture             texture_base_ = null;
    private GameObject          map_obj_ = null;
    private GameObject          prohecter_light_obj_ = null;

    // controll obj
    [SerializeField] private GameObject             map_root_;
    [SerializeField] private QuestCharacterCtrl     character_ctrl_;
    [SerializeField] private QuestItemCtrl          item_ctrl_;
    [SerializeField] private ScreenCaptureTexture   screen_texture_;
    [SerializeField] private QuestEffectCtrl        effect_ctrl_;
    [SerializeField] public  Camera                 camera_;
    [SerializeField] private GameObject             body_;

    // propaty
    public bool is_end
    {
        get{ return is_end_; }
    }
    public bool is_load
    {
        get{ return is_load_; }
    }
    public Texture texture_base
    {
        get{ return texture_base_; }
    }
    public QuestCharacterCtrl character_ctrl
    {
        get{ return character_ctrl_; }
    }
    public QuestItemCtrl item_ctrl
    {
        get{ return item_ctrl_; }
    }
    /// <summary>
    /// Reads and writes the depth of the screen texture's ui_texture.
    /// </summary>
    public int depth
    {
        set
        {
            screen_texture_.ui_texture.depth = value;
        }
        get
        {
            return screen_texture_.ui_texture.depth;
        }
    }
    public GameObject body
    {
        get{ return body_; }
    }

	/// <summary>
	/// game_system_ and assets_data_load_ are set only here, so the loaders and mapDestroy need
	/// Start to have run first.
	/// </summary>
	void Start ()
    {
        game_system_      = GameSystem.instance;
        assets_data_load_ = game_system_.assets_data_load;
	}

    /// <summary>
    /// Asset-load callback. It ignores anything that is not a GameObject, and mapDestroy runs first
    /// so the previous map is released before the new one is spawned from the "Quest" pool under
    /// map_root_, at the origin with unit scale. FindSetShader is applied to the spawned hierarchy,
    /// and a QuestAreaObj is added.
    /// </summary>
    public void CreatePrefab(AssetsDataLoad.AssetsData in_data)
    {
        // prefab one only

        if( in_data.assets is GameObject )
        {
            mapDestroy();

            map_obj_ = game_system_.pool_system.Spawn( "Quest", (in_data.assets as GameObject).transform, Vector3.zero, Quaternion.identity, null).gameObject;
            map_obj_.transform.parent     = map_root_.transform;
            map_obj_.transform.localPosition = Vector3.zero;
            map_obj_.transform.localScale = Vector3.one;

            Utility.FindSetShader( map_obj_.transform );

            map_obj_.AddComponent<QuestAreaObj>();
        }
    }

    /// <summary>
    /// Asset-load callback for flat backgrounds. Non-Texture assets are ignored; mapDestroy unloads
    /// any previous texture before the new one is shown untinted.
    /// </summary>
    public void CreateTexture(AssetsDataLoad.AssetsData in_data)
    {
        if( in_data.assets is Texture )
        {
            mapDestroy();

            texture_base_                       = (in_data.assets as Texture);
            screen_texture_.ui_texture.mainTexture = texture_base_;
            screen_texture_.ui_texture.color    = Color.white;
        }
    }

    /// <summary>
    /// With is_download true the callback is null, so the bundle is only fetched and nothing is
    /// spawned. The camera and screen texture are still set up after the wait.
    /// </summary>
    private IEnumerator loadBGModelCoroutine(string in_file_name, Vector3 in_camera_pos, Vector3 in_camera_rot, float in_camera_field, bool is_download)
    {
        is_load_ = false;

        System.Action<AssetsDataLoad.AssetsData> load_callback = null;

        if( is_download == false)
        {
            load_callback = CreatePrefab;
        }

        AssetsDataLoad.AssetsData[] data_list = new AssetsDataLoad.AssetsData[]
        {
            new AssetsDataLoad.AssetsData(){
                path        = "AssetBundle/quest/",
                name        = in_file_name,
                is_platform = true,
                callback    = load_callback
            },
        };

        // 待機用コルーチン
        foreach (AssetsDataLoad.AssetsData data in data_list)
        {
            // Each entry loads in its own coroutine, and the loop below polls every entry's is_end
            // until all are finished.
            StartCoroutine(assets_data_load_.loadAsset(data));
        }

        // 待機
        while (true)
        {
            bool is_end = true;
            foreach (AssetsDataLoad.AssetsData data in data_list)
            {
                if (data.is_end == false)
                {
                    is_end = false;
                }
            }
            if (is_end == true)
            {
                break;
            }
            yield return null;
        }

        // The camera is placed only after loading, and the screen texture is then switched to
        // display the capture texture.
        camera_.transform.localPosition = in_camera_pos;
        camera_.transform.eulerAngles   = in_camera_rot;
        camera_.fieldOfView             = in_camera_field;

        screen_texture_.ui_texture.mainTexture  = screen_texture_.texture;
        screen_texture_.ui_texture.color        = Color.white;

        is_load_ = true;

        yield return null;
    }

    private IEnumerator loadBGTextureCoroutine(string in_file_name, int in_type)
    {
        is_load_ = false;

        screen_texture_.reset(false);

        AssetsDataLoad.AssetsData[] data_list = new AssetsDataLoad.AssetsData[]
        {
            new AssetsDataLoad.AssetsData(){path = "AssetBundle/quest/", name = in_file_name 
                ,is_platform = true,
                callback = CreateTexture
            },
        };

        // 待機用コルーチン
        foreach (AssetsDataLoad.AssetsData data in data_list)
        {
            StartCoroutine(assets_data_load_.loadAsset(data));
        }

        // 待機
        while (true)
        {
            bool is_end = true;
            foreach (AssetsDataLoad.AssetsData data in data_list)
            {
                if (data.is_end == false)
                {
                    is_end = false;
                }
            }
            if (is_end == true)
            {
                break;
            }
            yield return null;
        }

        // in_type 0 tints the texture with (100, 255, 160) and any other value with (255, 100,
        // 180), each channel divided by 255 into Unity's 0–1 range.
        if(in_type == 0)
        {
            screen_texture_.ui_texture.color    = new Color(100.0f / 255.0f, 255.0f / 255.0f, 160.0f / 255.0f, 1.0f);
        }
        else
        {
            screen_texture_.ui_texture.color    = new Color(255.0f / 255.0f, 100.0f / 255.0f, 180.0f / 255.0f, 1.0f);
        }
        is_load_ = true;
        
        yield return null;
    }

    private IEnumerator loadCharaModelCoroutine(Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, int in_chara_id, bool is_download)
    {
        is_load_ = false;

        character_ctrl_.loadModel(in_pos, in_rot, in_scl, in_chara_id, is_download);

        while( true )
        {
            if( character_ctrl_.is_load == true)
            {
                break;
            }

            yield return null;
        }

        is_load_ = true;

        yield return null;
    }

    private IEnumerator loadItemModelCoroutine(int in_item_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, bool is_download)
    {
        is_load_ = false;

        item_ctrl_.loadModel( in_item_id, in_pos, in_rot, in_scl, is_download );

        while (true)
        {
            if (item_ctrl_.is_load == true)
            {
                break;
            }

            yield return null;
        }

        is_load_ = true;

        yield return null;
    }

    /// <summary>
    /// Like loadCoroutine's character step, but it signals through is_load_ instead of is_end_.
    /// </summary>
    private IEnumerator loadCharacterCoroutine(QuestData.Param in_param)
    {
        is_load_ = false;

        character_ctrl_.load(in_param);

        while (true)
        {
            if (character_ctrl_.is_end == true)
            {
                break;
            }

            yield return null;
        }

        is_load_ = true;

        yield return null;
    }

    /// <summary>
    /// Only types 1, 2 and 3 load anything; any other type sets is_end_ at once. Type 1 loads the
    /// background (skipped when map_name_ is empty) and the characters, type 2 also calls run, and
    /// type 3 calls run and then move(10.0f).
    /// </summary>
    private IEnumerator loadCoroutine(QuestData.Param in_param, bool is_download)
    {
        is_end_ = false;

        if (in_param.type_ == 1 || in_param.type_ == 2 || in_param.type_ == 3)
        {
            if (in_param.map_name_ != string.Empty)
            {
                StartCoroutine(loadBGModelCoroutine(in_param.map_name_, in_param.camera_pos_, in_param.camera_rot_, in_param.camera_field_, is_download));

                // Waits on the shared is_load_, which loadBGModelCoroutine sets when it is done.
                while (true)
                {
                    if (is_load_ == true)
                    {
                        break;
                    }

                    yield return null;
                }
            }

            character_ctrl_.load(in_param);
            while( true )
            {
                if( character_ctrl_.is_end == true )
                {
                    break;
                }

                yield return null;
            }

            if( in_param.type_ == 2 || in_param.type_ == 3)
            {
                character_ctrl_.run();
            }

            if (in_param.type_ == 3)
            {
                character_ctrl_.move(10.0f);
            }
        }

        is_end_ = true;

        yield return null;
    }

    // ------------------------------------------------
    // 動作
    // ------------------------------------------------
    private IEnumerator SetItemOpenCoroutine(int in_item_id)
    {
        // Completion is reported through is_end_, the same flag that load and the wipe use.
        is_end_ = false;

        item_ctrl_.SetItemOpen(in_item_id);
        while (true)
        {
            if (item_ctrl_.is_end == true)
            {
                break;
            }

            yield return null;
        }

        is_end_ = true;

        yield return null;
    }

    // ------------------------------------------------
    //画面遷移
    // ------------------------------------------------
    private IEnumerator wipeCoroutine()
    {
        // Plays a sound effect, waits for the button-clear effect, then slides the shift effect
        // from 3000 past -3000 by 1200 × screen_texture_.speed per frame. At speed 1 it moves
        // through 1800, 600, -600, -1800, -3000 and -4200, stopping after six frames because -3000
        // is not below -3000.
        is_end_ = false;

        GameSystem game_system = GameSystem.instance;
        game_system.sound_ctrl.PlaySE("se_qu_0008", false);

        //button clear
        effect_ctrl_.shiftEffect();

        while (true)
        {
            if (effect_ctrl_.is_end == true) { break; }

            yield return null;
        }

        //snow start
        effect_ctrl_.shift_effect.SetActive(true);

        wipe_pos_ = 3000.0f;
        float speed = 1200.0f * screen_texture_.speed;
        while ( true )
        {
            wipe_pos_ -= speed;
            effect_ctrl_.shift_effect.transform.localPosition = new Vector3(wipe_pos_, 0.0f, 0.0f);

            if(wipe_pos_ < -3000.0f)
            {
                break;
            }

            yield return null;
        }
        
        //snow end
        effect_ctrl_.shiftEffectEnd();

        is_end_ = true;
    }

    /// <summary>
    /// With in_wipe, each check comes after a yield and waits until wipe_pos_ drops below 600. In
    /// the speed-1 trace that is the frame it reaches -600. The screen-in then runs until
    /// screen_texture_ reports is_end.
    /// </summary>
    private IEnumerator inSceneCoroutine(bool in_wipe)
    {
        if( in_wipe == true )
        {
            while (true)
            {
                yield return null;

                if (wipe_pos_ < 600.0f)
                {
                    break;
                }  
            }
        }
        
        screen_texture_.inScene();

        while( true )
        {
            if( screen_texture_.is_end == true )
            {
                break;
            }

            yield return null;
        }
    }

    public void load(QuestData.Param in_param, bool is_download)
    {
        StartCoroutine(loadCoroutine(in_param, is_download));
    }

    public void loadBGModel(string in_file_name, Vector3 in_camera_pos, Vector3 in_camera_rot, float in_camera_field, bool is_download)
    {
        StartCoroutine(loadBGModelCoroutine(in_file_name, in_camera_pos, in_camera_rot, in_camera_field, is_download));
    }

    public void loadCharaModel(Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, int in_chara_id, bool is_download)
    {
        StartCoroutine(loadCharaModelCoroutine(in_pos, in_rot, in_scl, in_chara_id, is_download));
    }

    public void loadItemModel(int in_item_id, Vector3 in_pos, Vector3 in_rot, Vector3 in_scl, bool is_download)
    {
        StartCoroutine(loadItemModelCoroutine(in_item_id, in_pos, in_rot, in_scl, is_download));
    }

    /// <summary>
    /// Both coroutines run side by side; the scene-in is timed by wipe_pos_, not by the wipe's
    /// is_end_.
    /// </summary>
    public void wipeInScene()
    {
        StartCoroutine(wipeCoroutine());
        StartCoroutine(inSceneCoroutine(true));
    }

    public void inScene()
    {
        StartCoroutine(inSceneCoroutine(false));
    }

    public void reset(bool in_enable)
    {
        screen_texture_.reset(in_enable);
    }

    /// <summary>
    /// mainTexture is cleared before Resources.UnloadAsset so the UI no longer points at the
    /// texture being unloaded. Pooled objects are despawned and deactivated, and their fields are
    /// nulled, so a second call does nothing.
    /// </summary>
    public void mapDestroy()
    {
        screen_texture_.ui_texture.mainTexture  = null;

        if( texture_base_ != null )
        {
            Resources.UnloadAsset(texture_base_);
            texture_base_ = null;
        }

        if ( map_obj_ != null )
        {
            game_system_.pool_system.Despawn( "Quest", map_obj_.transform, 0.0f);
            map_obj_.SetActive(false);
            map_obj_ = null;
        }

        if ( prohecter_light_obj_ != null )
        {
            game_system_.pool_system.Despawn("Quest", prohecter_light_obj_.transform, 0.0f);
            prohecter_light_obj_.gameObject.SetActive(false);
            prohecter_light_obj_ = null;
        }
    }

    /// <summary>
    /// Clears the map and texture, then the character models.
    /// </summary>
    public void sceneDestroy()
    {
        mapDestroy();

        character_ctrl_.modelDestroy();
    }

    // ------------------------------------------------
    // キャラクター動作
    // ------------------------------------------------
    public void SetCharaPos(Vector3 in_pos, int in_chara_id)
    {
        // This method and the others in this group pass their arguments unchanged to
        // character_ctrl_.
        character_ctrl_.SetCharaPos(in_pos, in_chara_id);
    }

    public void SetCharaRot(Vector3 in_rot, int in_chara_id)
    {
        character_ctrl_.SetCharaRot(in_rot, in_chara_id);
    }

    public void SetCharaScl(Vector3 in_scl, int in_chara_id)
    {
        character_ctrl_.SetCharaScl(in_scl, in_chara_id);
    }

    public void SetCharaMove(Vector3 in_speed, float in_time, float in_swing, int in_chara_id)
    {
        character_ctrl_.SetCharaMove(in_speed, in_time, in_swing, in_chara_id);
    }

    public void SetCharaMoveRot(Vector3 in_speed, float in_time, int in_chara_id)
    {
        character_ctrl_.SetCharaMoveRot(in_speed, in_time, in_chara_id);
    }

    public void SetCharaPosTarget(Vector3 in_pos, float in_time, float in_swing, int in_chara_id)
    {
        character_ctrl_.SetCharaPosTarget(in_pos, in_time, in_swing, in_chara_id);
    }

    public void SetCharaRotTarget(Vector3 in_rot, float in_time, int in_chara_id)
    {
        character_ctrl_.SetCharaRotTarget(in_rot, in_time, in_chara_id);
    }

    public void SetMoiton(string in_motion_name, int in_chara_id, int in_fade, float in_speed, int in_rand)
    {
        character_ctrl_.SetMoiton(in_motion_name, in_chara_id, in_fade, in_speed, in_rand);
    }

    public void SetFaceMoiton(string in_motion_name, int in_chara_id, int in_fade, float in_speed)
    {
        character_ctrl_.SetFaceMoiton(in_motion_name, in_chara_id, in_fade, in_speed);
    }

    public void SetFaceCheekPower(int in_chara_id, float in_power)
    {
        character_ctrl_.SetFaceCheekPower(in_chara_id, in_power);
    }

    public void SetCharaEyeLook(int in_chara_id, int in_target_id, Vector3 in_chara_pos)
    {
        character_ctrl_.SetCharaEyeLook(in_chara_id, in_target_id, in_chara_pos);
    }

    public void SetCharaEyeLookRot(int in_chara_id, float in_angle)
    {
        character_ctrl_.SetCharaEyeLookRot(in_chara_id, in_angle);
    }

    public void SetCharaEyeLookOff(int in_chara_id)
    {
        character_ctrl_.SetCharaEyeLookOff(in_chara_id);
    }

    public void SetCharaLook(int in_chara_id, int in_target_id, Vector3 in_chara_pos)
    {
        character_ctrl_.SetCharaLook(in_chara_id, in_target_id, in_chara_pos);
    }

    public void SetCharaLookRot(int in_chara_id, float in_angle)
    {
        character_ctrl_.SetCharaLookRot(in_chara_id, in_angle);
    }

    public void SetCharaLookOff(int in_chara_id)
    {
        character_ctrl_.SetCharaLookOff(in_chara_id);
    }
    //------------------------------------------------------
    // wait
    //------------------------------------------------------
    public void SetCharaPosWait(Vector3 in_pos, float in_wait, int in_chara_id)
    {
        // These wait variants also forward unchanged, adding in_wait as an argument.
        character_ctrl_.SetCharaPosWait(in_pos, in_wait, in_chara_id);
    }

    public void SetCharaRotWait(Vector3 in_rot, float in_wait, int in_chara_id)
    {
        character_ctrl_.SetCharaRotWait(in_rot, in_wait, in_chara_id);
    }

    public void SetCharaSclWait(Vector3 in_scl, float in_wait, int in_chara_id)
    {
        character_ctrl_.SetCharaSclWait(in_scl, in_wait, in_chara_id);
    }

    public void SetCharaMoveWait(Vector3 in_speed, float in_time, float in_wait, float in_swing, int in_chara_id)
    {
        character_ctrl_.SetCharaMoveWait(in_speed, in_time, in_wait, in_swing, in_chara_id);
    }

    public void SetCharaMoveRotWait(Vector3 in_speed, float in_time, float in_wait, int in_chara_id)
    {
        character_ctrl_.SetCharaMoveRotWait(in_speed, in_time, in_wait, in_chara_id);
    }

    public void SetCharaRotTargetWait(Vector3 in_rot, float in_time, float in_wait, int in_chara_id)
    {
        character_ctrl_.SetCharaRotTargetWait(in_rot, in_time, in_wait, in_chara_id);
    }

    public void SetCharaIconOn(int in_chara_id, int in_icon_type)
    {
        character_ctrl_.SetCharaIconOn(in_chara_id, in_icon_type);
    }

    public void SetCharaIconOff(int in_chara_id, int in_icon_type)
    {
        character_ctrl_.SetCharaIconOff(in_chara_id, in_icon_type);
    }

    public void SetCharaIconTime(int in_chara_id, int in_icon_type, float in_time)
    {
        character_ctrl_.SetCharaIconTime(in_chara_id, in_icon_type, in_time);
    }

    public void SetMoitonWait(string in_motion_name, int in_chara_id, int in_fade, float in_speed, float in_wait, int in_rand)
    {
        character_ctrl_.SetMoitonWait(in_motion_name, in_chara_id, in_fade, in_speed, in_wait, in_rand);
    }

    public void SetFaceMoitonWait(string in_motion_name, int in_chara_id, int in_fade, float in_speed, float in_wait)
    {
        character_ctrl_.SetFaceMoitonWait(in_motion_name, in_chara_id, in_fade, in_speed, in_wait);
    }
    // ------------------------------------------------
    // 背景制御
    // ------------------------------------------------
    // スクロール
    public void BGScroll(float in_speed)
    {
    }

    // ------------------------------------------------
    // アイテム制御
    // ------------------------------------------------
    public void SetItemOpen(int in_item_id)
    {
        // Unlike SetItemPos and SetItemRot, this runs through a coroutine so callers can poll
        // is_end.
        StartCoroutine(SetItemOpenCoroutine(in_item_id));
    }

    public void SetItemPos(int in_item_id, Vector3 in_pos)
    {
        item_ctrl_.SetItemPos(in_item_id, in_pos);
    }

    public void SetItemRot(int in_item_id, Vector3 in_rot)
    {
        item_ctrl_.SetItemRot(in_item_id, in_rot);
    }
}
