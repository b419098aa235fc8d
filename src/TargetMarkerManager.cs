/*
 * Shows and clears battle targeting visuals: floor circles spawned through the effect control,
 * cursor and circle markers on HP gauges, and attribute-advantage arrows on enemies. MarkerActive
 * handles one target and AllMarkerActive a whole side; both first clear arrows and gauge markers
 * through DespawnMarkers while keeping floor circles, then reconcile the two circle dictionaries
 * so allies keep none. currentMarkerSet gates the first arrow pass until MarkerHide resets it.
 */
using System.Collections.Generic;
using UnityEngine;
using Battle.UI;


public class TargetMarkerManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by the AttributeAdvantage value minus one.
    /// </summary>
    [SerializeField]
    private GameObject[] AdvantegeMarkers;
    [SerializeField]
    private GameObject MarkerCircleActive;
    [SerializeField]
    private GameObject MarkerCircleDeactive;

    [SerializeField]
    private BattleStateManager manager_;
    [SerializeField]
    private BattleEffectControl effect_contorol_ = null;

    /// <summary>
    /// Set after the first marker pass since the last MarkerHide.
    /// </summary>
    bool currentMarkerSet = false;
    /// <summary>
    /// Floor circles for characters shown as targeted versus not; SetTargetCircleMarker removes a
    /// character from one dictionary before adding it to the other.
    /// </summary>
    Dictionary<CharacterControl, Transform> current_circle_marker_dic_active = new Dictionary<CharacterControl, Transform>();
    Dictionary<CharacterControl, Transform> current_circle_marker_dic_deactive = new Dictionary<CharacterControl, Transform>();
    List<Transform> currentAdvantegeArrow = new List<Transform>();

    /// <summary>
    /// 90 degrees about X lays the circle flat on the floor.
    /// </summary>
    Vector3 target_init_angle = new Vector3(90.0f, 0.0f, 0.0f);


    //マーカー非表示
    public void MarkerHide(bool cursor_marker = true)
    {
        currentMarkerSet = false;
        // Floor circles are always cleared here; passing false keeps the HP gauge cursors on.
        DespawnMarkers(true, cursor_marker);
    }

    //単発ターゲットマーク表示
    public void MarkerActive(CharacterControl target, bool dead_character_mark = false)
    {
        // 表示状態の場合は非表示にして表示し直す
        DespawnMarkers(false);

        if (currentMarkerSet == false)
        {
            SetAttributeAdvantageArrow(target);

            currentMarkerSet = true;
        }

        //対象の指定して、味方が死んだ判定を消す
        foreach (var character in manager_.player_list)
        {
            if (current_circle_marker_dic_active.ContainsKey(character))
            {
                effect_contorol_.DespawnEffect(current_circle_marker_dic_active[character]);
                current_circle_marker_dic_active.Remove(character);
            }

            if (current_circle_marker_dic_deactive.ContainsKey(character))
            {
                effect_contorol_.DespawnEffect(current_circle_marker_dic_deactive[character]);
                current_circle_marker_dic_deactive.Remove(character);
            }
        }

        // Relies on CharacterKind ordering: every value at or above kEnemy counts as an enemy, and
        // kPlayer and below count as allies.
        if (target.KIND >= CharacterKind.kEnemy)//敵の底辺円表示コントロール
        {
            // The acting character turns to face the chosen enemy.
            manager_.action_chara_.AimTarget(target.ctrlTransform);//プレイヤーが敵に向き合う処理

            foreach (var character in manager_.enemy_list)
            {
                //対象のマークを表示
                SetTargetCircleMarker(character, character == target);
            }
        }
        else
        {//対象が味方の時は全ての敵を消す
            // An ally target removes every enemy floor circle.
            foreach (var character in manager_.enemy_list)
            {
                if (current_circle_marker_dic_active.ContainsKey(character))
                {
                    effect_contorol_.DespawnEffect(current_circle_marker_dic_active[character]);
                    current_circle_marker_dic_active.Remove(character);
                }

                if (current_circle_marker_dic_deactive.ContainsKey(character))
                {
                    effect_contorol_.DespawnEffect(current_circle_marker_dic_deactive[character]);
                    current_circle_marker_dic_deactive.Remove(character);
                }
            }

            //ストーリーによっては、倒れている方用の表示も付ける
            if (dead_character_mark)
            {
                foreach (var character in manager_.dead_player_list)
                {
                    // Dead allies' HP gauges are shown only when asked.
                    character.HPGauge.DisplayHPgauge(true);
                }
            }
        }

        //対象の上の矢印と、利用するHPゲージ表示
        SetTargetMarker(target);
    }

    //全員が対象のタゲカーソル表示
    public void AllMarkerActive(bool enemy, bool dead_character_mark)
    {
        DespawnMarkers(false);

        if (enemy)
        {
            if (currentMarkerSet == false)
            {
                foreach (var character in manager_.enemy_list)
                {
                    SetAttributeAdvantageArrow(character);
                }

                currentMarkerSet = true;
            }

            foreach (var character in manager_.enemy_list)
            {
                SetTargetCircleMarker(character, true);
                SetTargetMarker(character);
            }

            //対象の指定して、味方が倒れている判定があったら消す
            foreach (var character in manager_.player_list)
            {
                if (current_circle_marker_dic_active.ContainsKey(character))
                {
                    effect_contorol_.DespawnEffect(current_circle_marker_dic_active[character]);
                    current_circle_marker_dic_active.Remove(character);
                }

                if (current_circle_marker_dic_deactive.ContainsKey(character))
                {
                    effect_contorol_.DespawnEffect(current_circle_marker_dic_deactive[character]);
                    current_circle_marker_dic_deactive.Remove(character);
                }
            }
        }
        else
        {
            if (dead_character_mark)
            {
                // With dead_character_mark, only dead allies are marked, not the living ones.
                foreach (var character in manager_.dead_player_list)
                {//死んでいる人も含まれるなら、死んでいる人の表示だけ表示する
                    SetTargetMarker(character);
                }
            }
            else
            {
                foreach (var character in manager_.player_list)
                {
                    SetTargetMarker(character);
                }
            }

            //対象の指定して、敵の判定があったら消す
            foreach (var character in manager_.enemy_list)
            {
                if (current_circle_marker_dic_active.ContainsKey(character))
                {
                    effect_contorol_.DespawnEffect(current_circle_marker_dic_active[character]);
                    current_circle_marker_dic_active.Remove(character);
                }

                if (current_circle_marker_dic_deactive.ContainsKey(character))
                {
                    effect_contorol_.DespawnEffect(current_circle_marker_dic_deactive[character]);
                    current_circle_marker_dic_deactive.Remove(character);
                }
            }
        }
    }

    //マーカー解除
    void DespawnMarkers(bool floor_circle = true, bool cursor_marker = true)
    {
        // Arrows are cleared on every call regardless of the flags.
        DespawnAttributeAdvantageArrow();

        if (floor_circle)
        {
            DespawnFloorCircleMarker();
        }

        if (cursor_marker)
        {
            DespawnTargetCursorMarker();
        }

        DespawnCircleMarker();

        // Dead allies' gauges and cursors are hidden on every call.
        foreach (var character in manager_.dead_player_list)
        {
            character.HPGauge.SetCursorMarker(false);
            character.HPGauge.DisplayHPgauge(false);
        }
    }

    /*
     * マーカー解除の関数
     */
    void DespawnAttributeAdvantageArrow()
    {
        foreach (var temp in currentAdvantegeArrow)
        {
            effect_contorol_.DespawnEffect(temp);
        }

        currentAdvantegeArrow.Clear();
    }

    void DespawnFloorCircleMarker()
    {
        // Null entries are skipped, but both dictionaries are still cleared afterwards.
        foreach (var character in current_circle_marker_dic_active)
        {
            if (character.Value != null)
            {
                effect_contorol_.DespawnEffect(character.Value);
            }
        }

        foreach (var character in current_circle_marker_dic_deactive)
        {
            if (character.Value != null)
            {
                effect_contorol_.DespawnEffect(character.Value);
            }
        }

        current_circle_marker_dic_active.Clear();
        current_circle_marker_dic_deactive.Clear();
    }

    void DespawnTargetCursorMarker()
    {
        foreach (var chara in manager_.player_list)
        {
            chara.HPGauge.SetCursorMarker(false);
        }

        foreach (var chara in manager_.enemy_list)
        {
            chara.HPGauge.SetCursorMarker(false);
        }
    }

    void DespawnCircleMarker()
    {
        foreach (var chara in manager_.player_list)
        {
            chara.HPGauge.SetTargetCircleMarker(false);
        }

        foreach (var chara in manager_.dead_player_list)
        {
            chara.HPGauge.SetTargetCircleMarker(false);
        }

        foreach (var chara in manager_.enemy_list)
        {
            chara.HPGauge.SetTargetCircleMarker(false);
        }
    }

    //ターゲット表示のまとめ
    void SetTargetMarker(CharacterControl target)
    {
        target.HPGauge.DisplayHPgauge(true);//HP表示
        target.HPGauge.SetCursorMarker(true);//ターゲットマーカー表示
        // The gauge circle marker is shown only for enemies and turned off for allies.
        target.HPGauge.SetTargetCircleMarker(target.KIND >= CharacterKind.kEnemy);//円マーカー表示

        SetAttributeAdvantageArrow(target);
        //矢印を表示
    }

    void SetAttributeAdvantageArrow(CharacterControl target)
    {
        // Ally kinds never get an advantage arrow.
        if (target.KIND <= CharacterKind.kPlayer)
        {
            return;
        }

        Transform temp = null;
        var advantaged = manager_.attribute_determination.GetAdvantage(
    manager_.action_chara_.CharaParam.kind_, manager_.action_chara_.CharaParam.attribute_attack_, target.CharaParam);

        // The default value draws no arrow; any other picks AdvantegeMarkers at value minus one,
        // e.g. value 1 uses element 0.
        if (advantaged != default(AttributeAdvantage))
        {
            temp = effect_contorol_.SpawnEffect(AdvantegeMarkers[(int)advantaged - 1]);
            temp.parent = target.arrowAnchor;
            temp.localEulerAngles = Vector3.zero;
            // Divides out the character's x scale, e.g. a scale of 2 gives 1/6.
            temp.localScale = Vector3.one / target.ctrlTransform.localScale.x / 3.0f;
            temp.localPosition = new Vector3(0.0f, 0.1f, -1.0f);

            currentAdvantegeArrow.Add(temp);
        }
    }

    void SetTargetCircleMarker(CharacterControl target, bool target_active)
    {
        Transform temp = null;
        if (target_active)
        {
            // Becoming active drops any inactive circle first; an existing active circle is kept
            // rather than respawned.
            if (current_circle_marker_dic_deactive.ContainsKey(target))
            {
                effect_contorol_.DespawnEffect(current_circle_marker_dic_deactive[target]);
                current_circle_marker_dic_deactive.Remove(target);
            }

            if (current_circle_marker_dic_active.ContainsKey(target))
            {
                return;
            }

            temp = effect_contorol_.SpawnEffect(MarkerCircleActive);
            current_circle_marker_dic_active.Add(target, temp);
        }
        else
        {
            // Becoming inactive drops any active circle first; an existing inactive circle is
            // kept.
            if (current_circle_marker_dic_active.ContainsKey(target))
            {
                effect_contorol_.DespawnEffect(current_circle_marker_dic_active[target]);
                current_circle_marker_dic_active.Remove(target);
            }

            if (current_circle_marker_dic_deactive.ContainsKey(target))
            {
                return;
            }

            temp = effect_contorol_.SpawnEffect(MarkerCircleDeactive);
            current_circle_marker_dic_deactive.Add(target, temp);
        }

        // The new circle is parented to the character at half scale and raised 0.03 above its
        // origin.
        temp.parent = target.transform;
        temp.localEulerAngles = target_init_angle;
        temp.localScale = Vector3.one / 2.0f;
        if (temp != null)
        {
            temp.localPosition = Vector3.up * 0.03f;
        }
    }
}
