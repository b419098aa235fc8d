/*
 * Plays and stops gacha sound effects through the shared sound controller reached via
 * GameSystem.instance, so callers ask for a sound by purpose rather than by ID. Each Play method
 * forwards one fixed ID, except the rarity method, which picks one of four IDs by threshold. The
 * class holds no state. StopAllSE stops every ID that the capsule and rarity methods play, plus
 * two more IDs, and MenuGachaResult calls it before the first capsule opens and after each
 * new-item effect.
 */
using UnityEngine;

public class GachaSoundManager
{

    public void PlaySESelect()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001");
    }

    public void PlaySECancel()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003");
    }

    public void PlaySEDecide()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0002");
    }

    /// <summary>
    /// カプセル発生
    /// </summary>
    public void PlaySECapsuleCreate()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_mm_0012");
        // 排出1回目 se_mm_0012
        // 排出2回目 se_mm_0012
        // 排出3回目 se_mm_0012
        // 排出4回目 se_mm_0012
    }

    public void PlaySECapsuleShot()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_mm_0013");

    }

    /// <summary>
    /// カプセル開けた音
    /// </summary>
    public void PlaySEGachaOpenCapsule()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_mm_0015");
        // オープン 1回目 se_mm_0015
        // オープン 2回目 se_mm_0015
        // オープン 3回目 se_mm_0015
        // オープン 4回目 se_mm_0015
    }

    /// <summary>
    /// レアリティupの音
    /// </summary>
    /// <param name="in_rarity"></param>
    public void PlaySEGachaRarityUp(int in_rarity)
    {

        // Thresholds pick an index into this array: 5 or more gives 3, 4 gives 2, 3 gives 1, and
        // anything lower gives 0, including zero or negative values. For example, in_rarity 4
        // plays se_mm_0022 and in_rarity 1 plays se_mm_0020.
        string[] se_id_list = { "se_mm_0020", "se_mm_0021", "se_mm_0022", "se_mm_0023" };

        int id = 0;

        if (in_rarity >= 5)
        {
            id = 3;
        }
        else if (in_rarity >= 4)
        {
            id = 2;
        }
        else if (in_rarity >= 3)
        {
            id = 1;
        }
        else
        {
            id = 0;
        }

        GameSystem.instance.sound_ctrl.PlaySE(se_id_list[id]);

    }

    /// <summary>
    /// 現在のSEをすべて停止(スキップ時用)
    /// </summary>
    public void StopAllSE()
    {
        // Covers the capsule create, shot and open IDs, two IDs that no method here plays, and
        // every rarity-up ID below, so one call silences the whole opening sequence.
        GameSystem.instance.sound_ctrl.StopSE("se_mm_0012");
        GameSystem.instance.sound_ctrl.StopSE("se_mm_0013");
        GameSystem.instance.sound_ctrl.StopSE("se_mm_0015");
        GameSystem.instance.sound_ctrl.StopSE("se_mm_0016");
        GameSystem.instance.sound_ctrl.StopSE("se_mm_0018");

        GameSystem.instance.sound_ctrl.StopSE("se_mm_0020");
        GameSystem.instance.sound_ctrl.StopSE("se_mm_0021");
        GameSystem.instance.sound_ctrl.StopSE("se_mm_0022");
        GameSystem.instance.sound_ctrl.StopSE("se_mm_0023");
    }

}
