/*
 * Shows an item's rarity as a number sprite plus a star sprite, choosing yellow or pink sprite
 * names by awaken state. Equip data drives it, and both sprites are hidden for items whose kind is
 * neither weapon nor costume.
 */
using UnityEngine;

public class MenuRaritySprite : MonoBehaviour
{
    [SerializeField] private UISprite rare_number_ = null;
    [SerializeField] private UISprite rare_star_ = null;
    private string star_format_ = "common_rare_star_yellow";
    private string awake_star_format_ = "common_rare_star_pink";
    /// <summary>
    /// The rarity fills {0}, so rare 5 gives "common_rare_5_yellow".
    /// </summary>
    private string number_format_ = "common_rare_{0}_yellow";
    private string awake_number_format_ = "common_rare_{0}_pink";
    public void SetRarityByEquipData(UserEquipParam param)
    {
        var kind = Seven.GetDictionaryKind_Enum(param.id);
        // Only weapons and costumes show rarity; any other kind hides both sprites.
        if ((kind == GameDefine.TYPE.ITEM_TYPE_WEAPON) || (kind == GameDefine.TYPE.ITEM_TYPE_COSTUME))
        {
            SetRarity(param.rare, param.is_awaken);
            RarityEnabled(true);
        }
        else
        {
            RarityEnabled(false);
        }
    }
    public void SetRarity(int rare, bool awake)
    {
        if (awake)
        {
            rare_number_.spriteName = string.Format(awake_number_format_, rare);
            rare_star_.spriteName = awake_star_format_;
        }
        else
        {
            rare_number_.spriteName = string.Format(number_format_, rare);
            rare_star_.spriteName = star_format_;
        }
    }
    /// <summary>
    /// Toggles both sprites together, so the number never shows without its star.
    /// </summary>
    public void RarityEnabled( bool active )
    {
        rare_number_.enabled = active;
        rare_star_.enabled = active;
    }
}
