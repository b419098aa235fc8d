/*
 * Popup that shows an emblem's icon, name, flavor text, level, rarity and its main and sub
 * effects, filling one plate per effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmblemDetailWindow : PopupBase {



	[SerializeField]
	MenuCommonIcon skill_icon_ = null;
	[SerializeField]
	UILabel name_text_ = null;
	[SerializeField]
	UILabel flavor_text_ = null;
	[SerializeField]
	UILabel lv_text_ = null;
	[SerializeField]
	UILabel rare_text_ = null;
	[SerializeField]
	EmblemDetailPlate emblem_main_list_ = null;
	[SerializeField]
	List<EmblemDetailPlate> emblem_sub_list_ = new List<EmblemDetailPlate>();

	
	private void CreatePlate(SymbolParam in_data) {



		//アイコンを取得
		skill_icon_.SetIcon( in_data.master_id , false );
		
		DictionarySymbol symbol_dictionary = GameSystem.instance.data_system.dictionary_data_system.GetSymbolDictionary(in_data.master_id);
		
		emblem_main_list_.SetMainData(in_data);
		// Always fills three sub plates, so emblem_sub_list_ needs at least three entries; with
		// two sub effects, plates 0 and 1 show them and plate 2 shows the "---" placeholder.
		for(int i = 0; i < 3; i++){
			if(i < in_data.sub_effect.Count)
			{
				emblem_sub_list_[i].SetData(in_data,i);
			}else
			{
				emblem_sub_list_[i].SetData(in_data,-1);
			}
		}

		
		name_text_.text = Seven.GetName( in_data.master_id ); 
		flavor_text_.text = Seven.GetFlavor( in_data.master_id, 0 );
		lv_text_.text = in_data.level.ToString();
		// Rarity is taken from the symbol dictionary, while level comes from the emblem instance.
		rare_text_.text = symbol_dictionary.symbol.rarity.ToString();
	}
}
