/*
 * Fills the symbol summary from the first symbol and its dictionary entry: name, flavor text,
 * level out of the rarity's maximum, and icon. The rarity sprite is named by formatting
 * rarity_sprite_format_ with the dictionary rarity.
 */
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInfoSymbolOverview : MemoriaInfoBase
	{
		[SerializeField] protected ExternalizedUILabel symbol_name_label_;
		[SerializeField] protected ExternalizedUILabel unique_effect_label_;
		[SerializeField] protected LocalizeUILabel level_localizer_;
		[SerializeField] private UISprite rarity_number_sprite_;
		[SerializeField] private string rarity_sprite_format_;

		protected override void UpdateUI( UserEquipParam equip )
		{
			var symbol = equip.symbol[0];
			var d_symbol = dict_system.GetSymbolDictionary( symbol.master_id );

			symbol_name_label_.text = d_symbol.GetSymbolName();
			unique_effect_label_.text = d_symbol.GetSymbolFlavorText();
			// Two inserted values, in order: the current level, then the maximum level for the
			// symbol's rarity.
			level_localizer_.InsertText = new[] { symbol.level.ToString(), MemoriaSettings.k_max_symbol_level( symbol.GetSymbolRarity() ).ToString() };
			rarity_number_sprite_.spriteName = string.Format( rarity_sprite_format_, d_symbol.symbol.rarity );
			common_icon_instances_[0].SetIcon( symbol.master_id, false );
		}
	}
}
