/*
 * Maps each cost kind to an icon sprite name for the cost widgets. Each enum value is also cast to
 * int and used as an item id when reading user item data.
 */
using UnityEngine;
using Common.UI;

public class CommonCostUI : MonoBehaviour 
{
  public enum CostKind
  {
    Gem = 70100003,
    StrengthenStone = 70200001,
    MagicStone = 70400001,
    BattleMedal = 70800001,
    SpeedrunPoint = 71000002,
    Stamina = 71601001,
    ArenaStamina = 71602001,
  }

  /// <summary>
  /// Returns an empty string for any value without a case, such as an int cast to CostKind that
  /// matches no member.
  /// </summary>
  protected string GetSpriteName(CostKind kind)
  {
    switch (kind)
    {
      case CostKind.MagicStone:
        return "common_item_icon_magic_stone";
      case CostKind.StrengthenStone:
        return "common_item_icon_strength_stone";
      case CostKind.Gem:
        return "common_item_icon_jem";
      case CostKind.Stamina:
        return "common_icon_stamina";
      case CostKind.BattleMedal:
        return "common_item_icon_medal";    
      case CostKind.SpeedrunPoint:
        return "common_item_icon_yarikomi";
      case CostKind.ArenaStamina:
        return "common_item_icon_arena";        
    }
    return string.Empty;
  }
}
