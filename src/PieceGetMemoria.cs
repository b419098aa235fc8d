/*
 * Menu state that runs after a restoration. One frame after spawn it scans PieceMain's returned
 * memoria list for entries with status 7. If any exist, it plays a new-memoria effect for the last
 * such id with the UI camera off, and moves to "End" when the effect finishes. Otherwise it moves
 * to "End" at once.
 */
using System.Collections;
using System.Collections.Generic;
using WebClient.Struct;
using UnityEngine;

public class PieceGetMemoria : MenuPrefabBase
{
	private PieceMain main_;
	private PoolSystem pool_;
	private Transform spawn_;
	[SerializeField]
	private Transform new_effect_prefab_;


	private void OnSpawned()
	{
		pool_ = GameSystem.instance.pool_system;
		StartCoroutine( Coroutine() );
	}


	private IEnumerator Coroutine()
	{
		// Waits one frame before looking up PieceMain.
		yield return null;

		GameObject obj = GameObject.Find( "PieceMain" );
		main_ = obj.GetComponent<PieceMain>();

		int master_id = 0;
		foreach( EquipData data in main_.Restoration_res_list )
		{
			if( data.status == 7 ) 
			{
				// Later matches overwrite earlier ones, so only the last status-7 entry's id gets
				// the effect.
				master_id = data.master_id;

				// コスチュームを新規入手した場合はホームリソースを更新する
				var memoria_kind = master_id / 10000000;
				if( memoria_kind == 2 ) 
				{
					GameSystem.instance.home_resources_manager.HomeResourcesReset();
				}
			}
		}

		if( master_id != 0 )
		{
			main_.ui_camera_.enabled = false;
			spawn_ = pool_.Spawn( "Menu", new_effect_prefab_, Vector3.zero, Quaternion.identity, null );
			spawn_.localPosition = Vector3.zero;
			spawn_.localScale    = Vector3.one;


			var new_memoria = spawn_.GetComponent<MenuGetNewMemoria>();
			new_memoria.StartEffect( master_id, EndNewEffect );

			// Input is enabled during the effect; EndNewEffect then turns the camera back on and
			// advances the state.
			GameSystem.instance.button_system.state = ButtonState.Normal;
		}
		else
		{
			NextState( "End" );
		}
	}


	private void EndNewEffect()
	{
		main_.ui_camera_.enabled = true;
		NextState( "End" );
		pool_.Despawn( "Menu", spawn_, 0f );
	}
}
