/*
 * On spawn, reads the selected recipe from the scene's PieceMain and fills the costume or weapon
 * detail window from the dictionary data. The window is chosen by the exchange item id divided by
 * 10000000: 2 for costume, 3 for weapon. Any other quotient fills neither.
 */
using UnityEngine;

public class PieceDetaileWindowManager : MenuPrefabBase
{
	[SerializeField]
	private CostumeWindowManager costume_window_;//コスチューム


	[SerializeField]
	private WeaponWindowManager weapon_window_;//武器


	private void OnSpawned() 
	{
		GameObject obj = GameObject.Find( "PieceMain" );
		var piece_main = obj.GetComponent<PieceMain>();
		var recipe_data = piece_main.recipe_data_;
		var category = recipe_data.exchange_item_id_ / 10000000;

		if( category == 2 )
		{
			var data = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary( recipe_data.exchange_item_id_ );
			costume_window_.SetWindowData( data );
		}
		else if( category == 3 )
		{
			var data = GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary( recipe_data.exchange_item_id_ );
			weapon_window_.SetWindowData( data );
		}
	}
}
