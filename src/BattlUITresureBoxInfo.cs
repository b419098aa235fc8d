/*
 * Shows the battle header's treasure slots (normal box, rare box, power-up stone) and the turn
 * limit, plays a timed pickup effect on a slot whose count changed, and plays one sound when any
 * slot changed. Start sizes item_count_list_ to one slot per enum value, so it must run before
 * SetTreasureNumber indexes that list. SetTresureItemNumber sums the battle data system's totals
 * with in-battle drops and feeds each slot through SetTreasureNumber, which stores the last shown
 * value and reports a change. InitBattleTypeRender chooses which slots are visible for the battle
 * type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattlUITresureBoxInfo : BattleUIBase
{
    /// <summary>
    /// Each value doubles as the index into treasure_item_body, treasure_item_label,
    /// get_effect_prefab and item_count_list_, so the serialized lists must follow this order.
    /// </summary>
    public enum BATTLE_UI_TREASURE : int
    {//バトルのヘッダー部分のトレジャー指定
        kNORMAL_TREASURE_BOX,
        kRARE_TREASURE_BOX,
        kPOWERUP_STONE,
        kLIMIT_TURN,
    };

    [SerializeField]
    List<GameObject> treasure_item_body = new List<GameObject>();
    [SerializeField]
    List<UILabel> treasure_item_label = new List<UILabel>();
    [SerializeField]
    List<GameObject> get_effect_prefab = new List<GameObject>();
    /// <summary>
    /// Spawned pickup effects; entries are destroyed but never removed, so the index handed to
    /// DeleteEffect keeps pointing at the same effect.
    /// </summary>
    List<GameObject> get_effect = new List<GameObject>();
    /// <summary>
    /// Seconds an effect stays before DeleteEffect destroys it.
    /// </summary>
    int delete_effect_time = 3;
    List<int> item_count_list_ = new List<int>();

    protected override void Start()
    {
        for (int i = 0; i < System.Enum.GetNames(typeof(BATTLE_UI_TREASURE)).Length; ++i)
        {
            item_count_list_.Add(0);
        }

        base.Start();
    }

    public void InitBattleTypeRender()
    {
        // Slot 3 is the turn-limit slot and is shown for every battle type.
        treasure_item_body[3].SetActive(true);
        // The stone slot (2) is moved per type: x=-200 beside the two box slots in NORMAL, x=50
        // when it stands alone in SPEED_RUN. A type not listed keeps the previous visibility.
        switch (GameSystem.instance.data_system.battle_data_system.battle_type)
        {
            case BattleDataSystem.BATTLE_TYPE.NORMAL:
                treasure_item_body[0].SetActive(true);
                treasure_item_body[1].SetActive(true);
                treasure_item_body[2].SetActive(true);
                treasure_item_body[2].transform.localPosition = new Vector3(-200, -25, 0);
                break;
            case BattleDataSystem.BATTLE_TYPE.SPEED_RUN:
                treasure_item_body[0].SetActive(false);
                treasure_item_body[1].SetActive(false);
                treasure_item_body[2].SetActive(true);
                treasure_item_body[2].transform.localPosition = new Vector3(50, -25, 0);
                break;
            case BattleDataSystem.BATTLE_TYPE.ARENA:
                treasure_item_body[0].SetActive(false);
                treasure_item_body[1].SetActive(false);
                treasure_item_body[2].SetActive(false);
                treasure_item_body[2].transform.localPosition = new Vector3(-200, -25, 0);
                break;
        }

        get_effect.Clear();
    }

    bool SetTreasureNumber(BATTLE_UI_TREASURE treasure,int item_count, bool effect_flag)
    {
        // 取得宝箱は、フリークエストで入手したものを表記　
        // パワーアップ石はフリークエストで入手したものとドロップ品を合わせた数を表記
        int index = (int)treasure;
        bool notComfing = false;
        // A change only counts when an effect is requested and the value differs, e.g. stored 3
        // and new 4 gives true, a repeat call with 4 gives false.
        if (effect_flag && item_count_list_[index] != item_count)
        {
            notComfing = true;
        }
        // Stored even without an effect, so the next comparison is against the value now on
        // screen.
        item_count_list_[index] = item_count;

        if (treasure == BATTLE_UI_TREASURE.kPOWERUP_STONE)
        {
            if (notComfing)
            {
                TreasureItemGetEffectInit(treasure);
            }

            // The "N0" format adds digit grouping under the current culture, e.g. 12345 may show
            // as "12,345".
            treasure_item_label[index].text = item_count.ToString("N0");
        }
        else if (treasure == BATTLE_UI_TREASURE.kLIMIT_TURN)
        {
            treasure_item_label[index].text = item_count.ToString();

            // The turn limit never triggers an effect or the pickup sound.
            notComfing = false;
        }
        else
        {
            if (notComfing)
            {
                TreasureItemGetEffectInit(treasure);
            }
            treasure_item_label[index].text = item_count.ToString();
        }

        return notComfing;
    }


    public void TreasureItemGetEffectInit(BATTLE_UI_TREASURE treasure_num)
    {
        // The prefab is picked by the same enum index, and the instance is parented to that slot
        // and placed at local z=1.
        GameObject new_panal = Instantiate(get_effect_prefab[(int)treasure_num]) as GameObject;
        get_effect.Add(new_panal);
        int effect_index = get_effect.Count - 1;
        get_effect[effect_index].transform.parent = treasure_item_body[(int)treasure_num].transform;
        get_effect[effect_index].gameObject.transform.localPosition = new Vector3(0, 0, 1);

        // A coroutine cannot run on an inactive object, so the effect is destroyed at once instead
        // of after the delay.
        if (gameObject.activeSelf)
        {
            StartCoroutine(DeleteEffect(effect_index));
        }
        else
        {
            Destroy(get_effect[effect_index]);
        }
    }

    public virtual IEnumerator DeleteEffect(int num)
    {
        yield return new WaitForSeconds(delete_effect_time);
        Destroy(get_effect[num]);
    }

    public void SetTresureItemNumber(bool effect)
    {
        const int normalitem = 0;
        const int rareitem = 1;
        const int limitedItemS = 2;

        BattleDataSystem battle = GameSystem.instance.data_system.battle_data_system;

        int normal = battle.GetItemRarityNum(normalitem);
        int rare = battle.GetItemRarityNum(rareitem);
        int limited = battle.GetItemRarityNum(limitedItemS);

        int powerStone = battle.GetPowerUpStoneNum();

        int run_point = battle.GetSpeedRunPointNum() + GameSystem.instance.data_system.user_param.run_point;

        // ドロップ品を入手
        normal += ui_control.battle_main.battle_system_control.GetDropItemNumber(normalitem);
        rare += ui_control.battle_main.battle_system_control.GetDropItemNumber(rareitem);
        limited += ui_control.battle_main.battle_system_control.GetDropItemNumber(limitedItemS);
        powerStone += ui_control.battle_main.battle_system_control.GetDropPowerStone();
        run_point += ui_control.battle_main.battle_system_control.GetSpeedRunPoint();

        bool notcomfing = false;

        //　通常宝箱
        if (SetTreasureNumber(BATTLE_UI_TREASURE.kNORMAL_TREASURE_BOX, normal, effect))
        {
            notcomfing = true;
        }

        //　レア宝箱
        if (SetTreasureNumber(BATTLE_UI_TREASURE.kRARE_TREASURE_BOX, rare + limited, effect))
        {
            notcomfing = true;
        }

        // パワーアップ石
        if (SetTreasureNumber(BATTLE_UI_TREASURE.kPOWERUP_STONE, powerStone, effect))
        {
            notcomfing = true;
        }

        // One sound plays however many slots changed.
        if (notcomfing)
        {
            GameSystem.instance.sound_ctrl.PlaySE("se_qu_00_000_52", false);
        }
    }

    public void SetLimitedTurnNumber()
    {
        int number = 0;
        number = ui_control.battle_main.battle_system_control.limited_turn;
        // 制限ターンを表記
        SetTreasureNumber(BATTLE_UI_TREASURE.kLIMIT_TURN, number, false);
    }
}
