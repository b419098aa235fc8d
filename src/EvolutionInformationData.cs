/*
 * Fills a rarity label and a name label with fixed text on Start, and exposes both labels through
 * getters so other code can set them.
 */
using UnityEngine;


/// <summary>
/// 進化の基本情報クラス
/// </summary>
public class EvolutionInformationData : MonoBehaviour
{
    /// <summary>
    /// 半角数字
    /// </summary>
    [SerializeField]
    private UILabel rarity_label_;

    /// <summary>
    /// 進化名
    /// </summary>
    [SerializeField]
    private UILabel name_label_;

    ///開始処理
    private void Start()
    {
        //進化名文字選択
        SkillSetSkillInfoData();
    }

    /// <summary>
    /// スキル名と半角数字をセットする関数
    /// </summary>
    public void SkillSetSkillInfoData()
    {
        // Writes a fixed rarity of "1" and a fixed name string.
        rarity_label_.text = "1";
        name_label_.text = "ああああああああああ";
    }

    /// <summary>
    /// Returns the rarity label itself, so callers can change its text directly.
    /// </summary>
    public UILabel GetNumberLabel()
    {
        return rarity_label_;
    }

    /// <summary>
    /// Returns the name label for callers to set.
    /// </summary>
    public UILabel GetSkillLabel()
    {
        return name_label_;
    }
}
