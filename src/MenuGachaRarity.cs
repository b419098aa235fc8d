using UnityEngine;

/// <summary>
/// レア
/// </summary>
public class MenuGachaRarity : MenuPrefabBase
{

    [SerializeField] private UILabel rarity_label_;


    /// <summary>
    /// レア
    /// </summary>
    public void SetRarity(int in_rarity)
    {
        // The number is turned into a string before ToUpper, so the text is not changed.
        rarity_label_.text = in_rarity.ToString().ToUpper();
    }

}
