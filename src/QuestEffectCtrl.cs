/*
 * Plays quest UI effects: quest start and end banners, enemy and boss encounters, result and floor
 * fades, and a screen shift effect. Prefabs arrive through the Load* callbacks, and effectLoad
 * requests only the quest start prefab, raising is_load when that request ends. Each public
 * trigger starts a coroutine that clears the shared is_end flag and sets it again when its work is
 * done. Most of them spawn a copy from the "Quest" pool under a fixed parent. Encounter and shift
 * copies stay spawned until the matching *End method despawns them. Start must run first, because
 * every coroutine uses the GameSystem it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class QuestEffectCtrl : MonoBehaviour
{

    //------------------------------
    private bool is_load_ = false;
   
    /// <summary>
    /// Cached in Start; every coroutine dereferences it, so none may run before Start.
    /// </summary>
    private GameSystem game_system_ = null;

    //-----------------------------

    //---------------------
    [SerializeField]
    private GameObject UI_center_;

    [SerializeField]
    private GameObject Screen_Center_;


    /// <summary>
    /// Live spawned copies; each is null while its effect is not showing.
    /// </summary>
    private GameObject quest_start_anime_obj_ = null;
    private GameObject quest_end_anime_obj_ = null;
    private GameObject encount_anime_enemy_obj_ = null;
    private GameObject encount_anime_boss_obj_ = null;
    private GameObject quest_start_obj_ = null;

    private GameObject encount_zako_obj_ = null;
    private GameObject encount_boss_obj_ = null;

    private GameObject shift_effect_obj_ = null;


    /// <summary>
    /// Prefabs stored by the Load* callbacks; a coroutine whose prefab is still null throws when it
    /// reads .transform for Spawn.
    /// </summary>
    private GameObject prefab_quest_start_anime_ = null;
    private GameObject prefab_quest_end_anime_ = null;
    private GameObject prefab_encount_anime_enemy_ = null;
    private GameObject prefab_encount_anime_boss_ = null;
    private GameObject prefab_encount_zako_ = null;
    private GameObject prefab_quest_start_ = null;
    private GameObject prefab_encount_boss_ = null;
    private GameObject prefab_shift_effect_ = null;

    public bool is_load
    {
        get { return is_load_; }
    }

    private bool is_end_ = false;

    /// <summary>
    /// One flag shared by every effect, so it reflects only the most recently started one.
    /// </summary>
    public bool is_end
    {
        get { return is_end_; }
    }

    /// <summary>
    /// Null unless the shift effect is currently spawned.
    /// </summary>
    public GameObject shift_effect
    {
        get { return shift_effect_obj_; }
    }

    // Use this for initialization
    void Start()
    {
        game_system_ = GameSystem.instance;
    }

    /// <summary>
    /// クエスト開始演出
    /// </summary>
    /// <returns></returns>
    IEnumerator questStartAnimeCoroutine()
    {

        // Cleared first so a caller polling is_end waits the full 1.5 seconds.
        is_end_ = false;

        game_system_.sound_ctrl.PlaySE("se_qu_0007", false);

        this.quest_start_anime_obj_ = game_system_.pool_system.Spawn("Quest", this.prefab_quest_start_anime_.transform, Vector3.zero, Quaternion.identity).gameObject;

        // The parent is set before local position and scale, so those values are relative to
        // UI_center_.
        quest_start_anime_obj_.transform.parent = this.UI_center_.transform;
        quest_start_anime_obj_.transform.localPosition = Vector3.zero;
        quest_start_anime_obj_.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(1.5f);

        // The copy goes back to the pool and the field is nulled before is_end turns true.
        game_system_.pool_system.Despawn("Quest", this.quest_start_anime_obj_.transform, 0);
        this.quest_start_anime_obj_ = null;



        this.is_end_ = true;
        yield return null;
    }

    /// <summary>
    /// クエスト終了演出
    /// </summary>
    /// <returns></returns>
    IEnumerator questEndAnimeCoroutine()
    {

        // Same steps as the start animation with its own sound and prefab; is_end turns true again
        // after 1.5 seconds.
        is_end_ = false;

        game_system_.sound_ctrl.PlaySE("se_qu_0006", false);

        this.quest_end_anime_obj_ = game_system_.pool_system.Spawn("Quest", this.prefab_quest_end_anime_.transform, Vector3.zero, Quaternion.identity).gameObject;

        quest_end_anime_obj_.transform.parent = this.UI_center_.transform;
        quest_end_anime_obj_.transform.localPosition = Vector3.zero;
        quest_end_anime_obj_.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(1.5f);

        game_system_.pool_system.Despawn("Quest", this.quest_end_anime_obj_.transform, 0);
        this.quest_end_anime_obj_ = null;

        this.is_end_ = true;
        yield return null;
    }

    IEnumerator questResultCoroutine()
    {
        is_end_ = false;

        // Starts the fade on fade_effect_ctrl, then polls once per frame until its is_wait turns
        // true; is_end stays false until then.
        game_system_.fade_effect_ctrl.fadeEffect();

        while (true)
        {
            if (game_system_.fade_effect_ctrl.fade_effect.is_wait) {
                break;
            }
            yield return null;
        }

        is_end_ = true;

        yield return null;
    }

    IEnumerator floorResultCoroutine()
    {
        is_end_ = false;

        // Same polling as questResultCoroutine, but on floor_effect.
        game_system_.fade_effect_ctrl.floorEffect();

        while (true)
        {
            if (game_system_.fade_effect_ctrl.floor_effect.is_wait)
            {
                break;
            }
            yield return null;
        }

        is_end_ = true;

        yield return null;
    }

    /// <summary>
    /// 敵遭遇演出
    /// </summary>
    /// <returns></returns>
    IEnumerator encountAnimeEnemyCoroutine()
    {
        // is_end turns true in the same frame the copy spawns, so it signals the spawn, not the
        // end of the animation.
        is_end_ = false;

        game_system_.sound_ctrl.PlaySE("se_qu_0004", false);

        this.encount_anime_enemy_obj_ = game_system_.pool_system.Spawn("Quest", this.prefab_encount_anime_enemy_.transform, Vector3.zero, Quaternion.identity).gameObject;

        this.encount_anime_enemy_obj_.transform.parent = UI_center_.transform;
        this.encount_anime_enemy_obj_.transform.localPosition = Vector3.zero;
        this.encount_anime_enemy_obj_.transform.localScale = Vector3.one;

        Utility.FindSetShader(this.encount_anime_enemy_obj_.transform);
        Utility.SetLayerAllChildren(this.encount_anime_enemy_obj_.transform, LayerMask.NameToLayer("UIMain"));

        this.is_end_ = true;

        yield return null;
    }

    /// <summary>
    /// ボス遭遇演出
    /// </summary>
    /// <returns></returns>
    IEnumerator encountAnimeBossCoroutine()
    {
        is_end_ = false;

        game_system_.sound_ctrl.PlaySE("se_qu_0005", false);

        this.encount_anime_boss_obj_ = game_system_.pool_system.Spawn("Quest", this.prefab_encount_anime_boss_.transform, Vector3.zero, Quaternion.identity).gameObject;
        
        // Shader and layer are applied before parenting here, the reverse of the enemy version;
        // the final parent, position and scale are the same.
        Utility.FindSetShader(this.encount_anime_boss_obj_.transform);
        Utility.SetLayerAllChildren(this.encount_anime_boss_obj_.transform, LayerMask.NameToLayer("UIMain"));


        this.encount_anime_boss_obj_.transform.parent = UI_center_.transform;
        this.encount_anime_boss_obj_.transform.localPosition = Vector3.zero;
        this.encount_anime_boss_obj_.transform.localScale = Vector3.one;

        this.is_end_ = true;

        yield return null;
    }

    IEnumerator questStartCoroutine()
    {

        is_end_ = false;

        game_system_.sound_ctrl.PlaySE("se_qu_0007", false);

        this.quest_start_obj_ = game_system_.pool_system.Spawn("Quest", this.prefab_quest_start_.transform, Vector3.zero, Quaternion.identity).gameObject;


        this.quest_start_obj_.transform.parent = this.UI_center_.transform;
        this.quest_start_obj_.transform.localPosition = Vector3.zero;
        // Scaled to 350 on each axis, unlike the unit scale of the start animation.
        this.quest_start_obj_.transform.localScale = new Vector3(350f,350f,350f);


        Utility.FindSetShader(this.quest_start_obj_.transform);
        Utility.SetLayerAllChildren(this.quest_start_obj_.transform, LayerMask.NameToLayer("UIMain"));


        //1フレーム待つ
        yield return null;
        // fade_off is called only after one frame has passed since the spawn and setup.
        Fade.instance.fade_off ();

        // The two waits total 3 seconds before the copy is despawned.
        yield return new WaitForSeconds(2.0f);

        yield return new WaitForSeconds(1.0f);
        game_system_.pool_system.Despawn("Quest", this.quest_start_obj_.transform, 0);
        this.quest_start_obj_ = null;

        this.is_end_ = true;
        yield return null;
    }

    IEnumerator encountZakoCoroutine()
    {
        is_end_ = false;

        game_system_.sound_ctrl.PlaySE("se_qu_0004", false);
        // This copy stays spawned after the coroutine ends; encountZakoEnd removes it.
        this.encount_zako_obj_ = game_system_.pool_system.Spawn("Quest", this.prefab_encount_zako_.transform, Vector3.zero, Quaternion.identity).gameObject;

        encount_zako_obj_.transform.parent = UI_center_.transform;
        encount_zako_obj_.transform.localPosition = Vector3.zero;
        // Both encounter banners use a scale of 450 on each axis.
        encount_zako_obj_.transform.localScale = new Vector3(450f, 450f, 450f);

        Utility.FindSetShader(this.encount_zako_obj_.transform);
        Utility.SetLayerAllChildren(this.encount_zako_obj_.transform, LayerMask.NameToLayer("UIMain"));


        this.is_end_ = true;

        yield return null;
    }

    IEnumerator encountBossCoroutine()
    {
        is_end_ = false;

        game_system_.sound_ctrl.PlaySE("se_qu_0005", false);

        // A second call before encountBossEnd overwrites this field, and the earlier copy can then
        // no longer be despawned through this class.
        this.encount_boss_obj_ = game_system_.pool_system.Spawn("Quest", this.prefab_encount_boss_.transform, Vector3.zero, Quaternion.identity).gameObject;

        Utility.FindSetShader(this.encount_boss_obj_.transform);
        Utility.SetLayerAllChildren(this.encount_boss_obj_.transform, LayerMask.NameToLayer("UIMain"));

        encount_boss_obj_.transform.parent = UI_center_.transform;
        encount_boss_obj_.transform.localPosition = Vector3.zero;
        encount_boss_obj_.transform.localScale = new Vector3(450f, 450f, 450f);

        this.is_end_ = true;

        yield return null;
    }

    IEnumerator shiftEfffectCoroutine()
    {

        is_end_ = false;

        this.shift_effect_obj_ = game_system_.pool_system.Spawn("Quest", this.prefab_shift_effect_.transform, Vector3.zero, Quaternion.identity).gameObject;

        Utility.FindSetShader(this.shift_effect_obj_.transform);
        // Uses the UIScreen layer and the Screen_Center_ parent instead of UIMain and UI_center_.
        // The copy can be read through shift_effect until shiftEffectEnd runs.
        Utility.SetLayerAllChildren(this.shift_effect_obj_.transform, LayerMask.NameToLayer("UIScreen"));

        shift_effect_obj_.transform.parent = this.Screen_Center_.transform;
        this.shift_effect_obj_.transform.localPosition = Vector3.zero;
        this.shift_effect_obj_.transform.localScale = Vector3.one;


        this.is_end_ = true;

        yield return null;
    }


    /// <summary>
    /// Asset loader callbacks; the as cast leaves the prefab null when the loaded asset is not a
    /// GameObject.
    /// </summary>
    public void LoadQuestStartAnime(AssetsDataLoad.AssetsData data)
    {
        this.prefab_quest_start_anime_ = data.assets as GameObject;
    }

    public void LoadQuestEndAnime(AssetsDataLoad.AssetsData data)
    {
        this.prefab_quest_end_anime_ = data.assets as GameObject;
    }

    public void LoadEncountAnimeEnemy(AssetsDataLoad.AssetsData data)
    {
        this.prefab_encount_anime_enemy_ = data.assets as GameObject;
    }

    public void LoadEncountAnimeBoss(AssetsDataLoad.AssetsData data)
    {
        this.prefab_encount_anime_boss_ = data.assets as GameObject;
    }

    public void LoadEncountZako(AssetsDataLoad.AssetsData data)
    {
        this.prefab_encount_zako_ = data.assets as GameObject;
    }


    public void LoadQuestStart(AssetsDataLoad.AssetsData data)
    {
        this.prefab_quest_start_ = data.assets as GameObject;
    }

    public void LoadEncountBoss(AssetsDataLoad.AssetsData data)
    {
        this.prefab_encount_boss_ = data.assets as GameObject;
    }

    public void LoadShiftEffect(AssetsDataLoad.AssetsData data)
    {
        this.prefab_shift_effect_ = data.assets as GameObject;
    }

    /// <summary>
    /// クエスト開始演出データロード
    /// </summary>
    /// <returns></returns>
    IEnumerator effectLoadCoroutine()
    {
        // Cleared first so is_load reads false for the whole load.
        is_load_ = false;

        AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;

        //クエストスタート演出
        AssetsDataLoad.AssetsData[] data_list = 
        { 
            new AssetsDataLoad.AssetsData
            {
                // The list holds only the quest start asset, but the wait loop below handles any
                // number of entries.
                path = "AssetBundle/QuestEffect/",
                name = "ui_misson_start",
                is_platform = true,
                callback = LoadQuestStart
            }
        };

        //データセット
        foreach (AssetsDataLoad.AssetsData data in data_list)
        {
            // Each request runs as its own coroutine, and the wait loop starts one frame later.
            StartCoroutine(assets_data_load.loadAsset(data));
        }
        yield return null;

        //全てのデータがロードされるまで待つ
        while (true)
        {
            //全てのデータがロードされたか
            bool is_load = true;

            // Checks every request each frame; is_load_ becomes true only when all of them report
            // is_end, so a request that never ends keeps is_load false.
            foreach (AssetsDataLoad.AssetsData data in data_list)
            {
                if (!data.is_end)
                {
                    is_load = false;
                }
            }

            if (is_load)
            {
                //ロード済み
                break;
            }

            yield return null;

        }

        this.is_load_ = true;

        yield return null;
    }

    public void questAnimeEnd()
    {
        // Each starter runs its coroutine on this component, so the coroutine stops if the
        // component's GameObject is deactivated.
        StartCoroutine(questEndAnimeCoroutine());
    }

    public void questResult()
    {
        StartCoroutine(questResultCoroutine());
    }

    public void floorResult()
    {
        StartCoroutine(floorResultCoroutine());
    }


    public void questStart()
    {
        StartCoroutine(questStartCoroutine());
    }

    public void encountZako()
    {
        StartCoroutine(encountZakoCoroutine());
    }

    public void encountBoss()
    {
        StartCoroutine(encountBossCoroutine());
    }


    public void shiftEffect()
    {
        StartCoroutine(shiftEfffectCoroutine());
    }

    public void encountZakoEnd()
    {
        // The null guard makes a second call do nothing; otherwise the copy is despawned,
        // deactivated and the field cleared.
        if(this.encount_zako_obj_ != null)
        {
            game_system_.pool_system.Despawn("Quest", this.encount_zako_obj_.transform, 0);
            this.encount_zako_obj_.SetActive(false);
            this.encount_zako_obj_ = null;
        }
    }

    public void encountBossEnd()
    {
        if(this.encount_boss_obj_ != null)
        {
            game_system_.pool_system.Despawn("Quest", this.encount_boss_obj_.transform, 0);
            this.encount_boss_obj_.SetActive(false);
            this.encount_boss_obj_ = null;
        }
    }

    public void shiftEffectEnd()
    {
        if (this.shift_effect_obj_ != null)
        {
            game_system_.pool_system.Despawn("Quest", this.shift_effect_obj_.transform, 0);
            this.shift_effect_obj_.SetActive(false);
            this.shift_effect_obj_ = null;
        }
    }

    public void effectLoad()
    {
        // Poll is_load after calling; it turns true once the quest start request has ended.
        StartCoroutine(effectLoadCoroutine());
    }
}
