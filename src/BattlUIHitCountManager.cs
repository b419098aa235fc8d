/*
 * Keeps a running hit counter and mirrors it into a label, showing the counter's container only
 * while the count is above zero. The setter, AddHitCount and ResetHitCount all end in
 * UpdateHitCount, so the label never lags the stored value.
 */
using UnityEngine;

public class BattlUIHitCountManager : BattleUIBase
{
    int hit_count = 0;

    [SerializeField]
    UILabel hit_count_label_ = null;
    [SerializeField]
    GameObject hit_count_body = null;

    public int HitCount
    {
        get { return hit_count; }
        set { hit_count = value; UpdateHitCount(); }
    }

    public void AddHitCount()
    {
        ++hit_count;
        UpdateHitCount();
    }

    public void ResetHitCount()
    {
        hit_count = 0;
        UpdateHitCount();
    }

    // ヒットカウントの更新
    public void UpdateHitCount()
    {
        hit_count_label_.text = hit_count.ToString();

        // ヒットカウントが0より大きいなら
        if (0 < hit_count)
        {
            hit_count_body.gameObject.SetActive(true);
        }
        else
        {
            // A count of zero or below hides the container, but the label text is still rewritten
            // first.
            hit_count_body.gameObject.SetActive(false);
        }
    }

    public int GetHitCount()
    {
        return hit_count;
    }
}
