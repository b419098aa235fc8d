/*
 * Adds next-level previews to the symbol effect panel. It shows how many levels remain until the
 * next multiple of 5 while the level is below rarity × 5, and the main effect value one level up.
 */
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInfoSymbolEffectChanges : MemoriaInfoSymbolEffect
	{
	    [SerializeField] private ExternalizedUILabel next_effect_gain_;
		[SerializeField] private ExternalizedUILabel next_main_effect_value_;

		protected override void UpdateUI( UserEquipParam equip )
		{
			base.UpdateUI( equip );

			var cloned_symbol = equip.symbol[0].Clone();

			if ( cloned_symbol.level < cloned_symbol.GetSymbolRarity() * 5 )
			{
			    // Level 7 gives 3 and level 5 gives 5. At rarity 2 the text is cleared from level
			    // 10 on.
			    var remaining_down_to_0 = 5 - cloned_symbol.level % 5;
				next_effect_gain_.text = string.Format( "残りLv.{0}で追加", remaining_down_to_0 );
			}
			else
			{
				next_effect_gain_.text = string.Empty;
			}
            
			// The level is raised on the clone to read the next level's main value.
			cloned_symbol.level++;
			next_main_effect_value_.text = cloned_symbol.GetMainEffectValue();
	    }
	}
}
