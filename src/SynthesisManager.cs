/*
 * Runs the synthesis menu screen: it builds a scrolling list of recipe plates, keeps plate buttons
 * clickable only while they lie inside the visible panel, and applies a chosen recipe. Start takes
 * the recipe list from the SynthesisMain object, spawns pooled plates for the endless scroll,
 * measures the panel clip band and waits for the loading tips to stop before enabling buttons. A
 * plate press goes to PushButton, which changes the local item counts, starts the effect, requests
 * the API data and moves the state on. ConnectionCompletion later refreshes every plate's text,
 * and while synthesis_flag_ is true the per-frame clipping is skipped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SynthesisManager : MenuPrefabBase
{
    private SynthesisMain main_ = null;
    private PoolSystem pool_ = null;

    //フィールドクラス
    [SerializeField]
    private SynthesisEffectManager effect_manager_ = null;
    [SerializeField]
    private Transform spawn_prefab_ = null;
    [SerializeField]
    private UIPanel panel_ = null;
    [SerializeField]
    private BoxCollider scroll_area_ = null;
    [SerializeField]
    [Space(10)]
    private Common.UI.EndlessScroll plate_root_ = null;

    //private変数
    //パネルのclipを取得
    private Vector2 panel_offset_ = new Vector2();
    private float clip_top_ = 0;
    private float clip_bottom_ = 0;
    private float plate_clip_top = 0;
    private float plate_clip_bottom = 0;
    private Vector4 panel_region_ = new Vector4();
    [SerializeField]
    private int spawn_num_ = 5;
    public float effect_height = 0.0f;
    public bool synthesis_flag_ = false;
    private List<Transform> spawn_plate_list_ = new List<Transform>();
    private UserItemParam material_item_ = null;
    private UserItemParam result_item_ = null;

    private int count_ = 0;

    // Use this for initialization
    void Start()
    {
        count_ = 0;
        GameObject iro = GameObject.Find("SynthesisMain");
        main_ = iro.GetComponent<SynthesisMain>();
        pool_ = GameSystem.instance.pool_system;

        synthesis_flag_ = false;

        Reset();
        CreatePlate();

        panel_offset_ = panel_.clipOffset;
        panel_region_ = panel_.baseClipRegion;
        // Measured once at start with the same formula Update uses for clip_point, so clip_top_ is
        // the panel's top edge before any scrolling and clip_bottom_ lies the clip height (region
        // w) below it.
        clip_top_ = panel_.transform.localPosition.y + panel_offset_.y;
        clip_bottom_ = clip_top_ - panel_region_.w;

        StartCoroutine(FadeIn());
    }

    void Update()
    {
        //合成エフェクトが縮小状態のみclip処理を行う
        if (synthesis_flag_ == false)
        {
            float clip_point = panel_.transform.localPosition.y + panel_offset_.y;

            foreach (Transform spawned_plate in spawn_plate_list_)
            {
                var plate = spawned_plate.GetComponent<SynthesisPlate>();

                //初回はClip処理を行わない
                if (plate.Synthesis_flag_)
                {
                    var bounds = NGUIMath.CalculateRelativeWidgetBounds(plate.transform);

                    plate_clip_top = plate.transform.localPosition.y;
                    plate_clip_bottom = plate.transform.localPosition.y - bounds.size.y;

                    //プレート領域はBGに対し、上下40pixelずつ大きくしている
                    float ofset = 40.0f;

                    // A plate stays clickable only while it lies inside the band widened by 40 on
                    // each side. Example: with clip_top_ 0, clip_bottom_ -600 and clip_point 0, a
                    // plate with top -100 and height 150 has bottom -250. Both tests fail (0 <
                    // -140 and -600 > -210), so its collider is enabled. A plate with top 50 gives
                    // 0 < 10 and is disabled.
                    if ((clip_top_ < (plate_clip_top - ofset) + Math.Abs(clip_point))
                        || (clip_bottom_ > (plate_clip_bottom + ofset) + Math.Abs(clip_point)))
                    {
                        plate.SetPlateCollider(false);
                    }
                    else
                    {
                        plate.SetPlateCollider(true);
                    }

                }
                else
                {
                    // Plates whose flag is false, including plates lacking materials, are made
                    // unclickable every frame regardless of position.
                    plate.SetPlateCollider(false);
                }
            }
        }
    }

    private void CreatePlate()
    {
        // The handler is assigned before the scroll is configured and refreshed, so any item the
        // scroll initialises already gets its recipe data.
        plate_root_.onInitializeItem = OnInitializeItem;

        SpawnPlate();

        plate_root_.SortFromMinIndex();
        plate_root_.minIndex = 0;
        plate_root_.maxIndex = main_.recipe_data_.Count - 1;
        plate_root_.ForceUpdateItem();
        plate_root_.WarpTo(0); //毎回0からスクロールしなおす
    }

    private void SpawnPlate()
    {
        int iro = spawn_num_;

        //プレートの数がレシピより少ない場合はそちらに合わせる
        if (main_.recipe_data_.Count < iro)
        {
            // Example: with spawn_num_ 5 and 3 recipes, 3 plates are spawned; with 20 recipes, 5
            // are spawned.
            iro = main_.recipe_data_.Count;
        }

        for (int i = 0; i < iro; i++)
        {
            Transform spawn_plate = pool_.Spawn("Menu", spawn_prefab_,
                            Vector3.zero, Quaternion.identity, plate_root_.transform);
            spawn_plate.localPosition = Vector3.zero;
            spawn_plate.localScale = Vector3.one;
            spawn_plate_list_.Add(spawn_plate);
        }
    }

    private void OnInitializeItem(GameObject go, int warp_index, int real_index)
    {
        var plate = go.GetComponent<SynthesisPlate>();
        plate.SetPlateData(main_.recipe_data_[real_index], PushButton);

        // count_ grows by one per call, so cleanup runs on every twelfth initialisation. Calls 1
        // to 11 raise it to 11, and the next call sees 11 > 10, unloads unused assets, forces a
        // collection and resets it to 0.
        if (count_ > 10)
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
            count_ = 0;
        }
        else
        {
            count_++;
        }
    }

    private void Reset()
    {
        if (spawn_plate_list_ != null)
        {
            foreach (Transform spawned_plate in spawn_plate_list_)
            {
                pool_.Despawn("Menu", spawned_plate, 0);
            }

            spawn_plate_list_.Clear();
        }
    }

    public void PushButton(RecipeData data, Vector3 pos, SynthesisPlate plate)
    {
        //選択したレシピのIDを保持
        main_.recipe_id_ = data.recipe_id_;
        synthesis_flag_ = true;

        //user_paramの更新
        UserParam user_param = GameSystem.instance.data_system.user_param;

        material_item_ = user_param.get_item_data(data.material_id_);
        material_item_.item_count -= data.material_num_;
        // Counts never go below zero: 5 owned minus 3 needed leaves 2, but 2 minus 3 is stored as
        // 0.
        if (material_item_.item_count <= 0)
        {
            material_item_.item_count = 0;
        }
        user_param.set_item_data(data.material_id_, material_item_.item_count);

        result_item_ = user_param.get_item_data(data.result_id_);
        result_item_.item_count += data.result_num_;
        user_param.set_item_data(data.result_id_, result_item_.item_count);

        //合成エフェクトマネージャーに初期スケールと座標を渡す
        effect_height = panel_.transform.localPosition.y + panel_offset_.y + pos.y;

        effect_manager_.SpawnedEffectPrefab();

        main_.SetRecipeApiData(data.recipe_id_);

        //Apiが届く前にStateを進めておく
        NextState("PushButton");
    }

    public void ConnectionCompletion()
    {
        //通信が帰ってきたら全プレートの数字を更新
        foreach (Transform spawned_plate in spawn_plate_list_)
        {
            SynthesisPlate plate = spawned_plate.GetComponent<SynthesisPlate>();
            plate.TextRevise();
        }
    }

    //通信中のボタン制御のためのメソッド
    public void SetBoxCollider(bool value)
    {
        // Update overwrites plate colliders every frame while synthesis_flag_ is false, so the
        // plate part of this setting only holds while that flag is true.
        scroll_area_.enabled = value;

        foreach (Transform spawned_plate in spawn_plate_list_)
        {
            SynthesisPlate plate = spawned_plate.GetComponent<SynthesisPlate>();

            plate.SetPlateCollider(value);
        }
    }

    private IEnumerator FadeIn()
    {
        LoadingTipsCtrl loading_tips_ctrl = GameSystem.instance.loading_tips_ctrl;

        loading_tips_ctrl.stop();

        while (true)
        {
            if (loading_tips_ctrl.is_play == false)
            {
                break;
            }

            yield return null;
        }

        yield return null;

        // Buttons return to Normal only after the loading tips have stopped playing and one more
        // frame has passed.
        GameSystem.instance.button_system.state = ButtonState.Normal;
    }
}
