/*
 * Lists the first symbol's main effect and its sub effects on label pairs. Rows beyond the
 * symbol's sub effects show dashes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInfoSymbolEffect : MemoriaInfoBase
	{
		[System.Serializable]
		public class SymbolEffectLabelPair
		{
		    [SerializeField] private ExternalizedUILabel effect_target_;
			[SerializeField] private ExternalizedUILabel effect_value_;
            public ExternalizedUILabel effect_target_label { get { return effect_target_; } }
            public ExternalizedUILabel effect_value_label { get { return effect_value_; } }
		}
	    
		[SerializeField] private SymbolEffectLabelPair main_effect_;
		[SerializeField] private List<SymbolEffectLabelPair> sub_effect_list_;
	    
		protected override void UpdateUI( UserEquipParam equip )
		{
			var symbol = equip.symbol[0];

			main_effect_.effect_target_label.text = symbol.GetMainEffectName();
			main_effect_.effect_value_label.text = symbol.GetMainEffectValue();

			for ( var i = 0; i < sub_effect_list_.Count; i++ )
			{
				var label_pair = sub_effect_list_[i];

				// For example, with three rows and one sub effect, row 0 gets that effect and rows
				// 1 and 2 get "---".
				if ( i >= symbol.sub_effect.Count )
				{
					label_pair.effect_target_label.text = "---";
					label_pair.effect_value_label.text = "---";
					continue;
				}
			    
				label_pair.effect_target_label.text = symbol.GetSubEffectName( i );
				label_pair.effect_value_label.text = symbol.GetSubEffectValue( i );
			}
		}
	}
}
