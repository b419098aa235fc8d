/*
 * Runs the open-all request for the mailbox. On spawn it turns off buttons and the back key. If
 * the sorted list has mail it sends the request, and if not it goes straight to the error path. On
 * success it plays the first-obtained effects, refreshes user data, updates the status bars and
 * the user's equipment lists, then opens the result popup. Both paths despawn the popup on close
 * and call NextState.
 */
using System.Collections;

using UnityEngine;
using WebClient;
using WebClient.API;
using WebClient.API.gift;
using WebClient.Struct;

using System.Collections.Generic;

public class OpenLumpFlow : MenuPrefabBase {
	[SerializeField] OpenLumpPopup result_popup_;

	MailboxMain mailbox_main;
	MailListHolder mail_holder;

	protected void Awake() {
		// Both components are found among the scene's root objects.
		var groups = Utility.RootObjectsOfScene;
		mailbox_main = Utility.GetComponentInGroup<MailboxMain>(groups);
		mail_holder  = Utility.GetComponentInGroup<MailListHolder>(groups);
	}

	void OnSpawned()
	{
		GameSystem.instance.button_system.state = ButtonState.Off;
		GameSystem.instance.button_system.back_key.enabled = false ;

		if(mail_holder.SortedMailList.Count > 0){
			MailboxAPI.OpenAllAPI request = new MailboxAPI.OpenAllAPI();
			request.Request(100);
			request.on_succeeded += (getAllResponse res) => StartCoroutine(OnSucceeded(res));
			request.on_failed += (ErrorClass er) => OnErrored(er);
		}else{
			OnErrored(null);
		}
	}

	getUserDataAPI user_data_api_ ;

	IEnumerator OnSucceeded( getAllResponse in_res ) {

		yield return mailbox_main.StartFirstGettingProduction( in_res.memoria_info ) ;

		// The popup is spawned here but opened only after the user data refresh and the list
		// updates.
		Transform spawned_popup = GameSystem.instance.pool_system.Spawn( "Menu", result_popup_.transform, Vector3.zero, Quaternion.identity, base.transform.parent );
		spawned_popup.transform.localPosition = Vector3.zero;

		this.user_data_api_ = new getUserDataAPI();
		this.user_data_api_.Request();
		// Polls every frame until the user data request reports is_end.
		while(true)
		{
			if( user_data_api_.is_end )
			{
				break;
			}
			yield return null;
		}

		int kind = 0;
		UserParam user = GameSystem.instance.data_system.user_param;
		foreach(ItemInfo info in in_res.item_info)
		{
			// The third digit of the id chooses which bar to refresh: for id 12934, Substring(2,
			// 1) gives "9", so the stamina bar updates. Other digits refresh nothing.
			kind = int.Parse( info.id.ToString().Substring( 2, 1 ) );

			if( kind == 9 )
			{
				mailbox_main.stamina.SetParam(user);
			}else if( kind == 8 )
			{
				mailbox_main.battle_poiont.SetParam(user);
			}else if( kind == 1 )
			{
				mailbox_main.jem.SetParam(user);
			}
		}

		foreach( EquipIntPair equip in in_res.memoria_info )
		{
			// Item type 3 is added to the weapon list and type 2 to the costume list; other types
			// are skipped.
			if( equip.memoria_data.item_type == 3 )
			{
				user.weapon_list.Add( new UserEquipParam( equip.memoria_data ) ) ;
			}else if( equip.memoria_data.item_type == 2 )
			{
				user.costume_list.Add( new UserEquipParam( equip.memoria_data ) ) ;
			}
		}

		OpenLumpPopup popup_component = spawned_popup.GetComponent<OpenLumpPopup>();
		WindowCallBack on_closed = null ;
		// on_closed is declared as null first so the lambda can unsubscribe itself after it
		// despawns the popup and moves to the next state.
		on_closed = () => {
			GameSystem.instance.pool_system.Despawn( "Menu", spawned_popup, 0.0f ) ;
			NextState();
			popup_component.close_callback -= on_closed ;
		} ;
		popup_component.Initialize( in_res ) ;
		popup_component.close_callback += on_closed ;
		popup_component.Open() ;
	}

	void OnErrored(ErrorClass in_error) {
		Transform spawned_popup = GameSystem.instance.pool_system.Spawn( "Menu", result_popup_.transform, Vector3.zero, Quaternion.identity, base.transform.parent );
		spawned_popup.transform.localPosition = Vector3.zero;
		OpenLumpPopup popup_component = spawned_popup.GetComponent<OpenLumpPopup>();

		// A response with empty lists lets the same popup open with nothing received.
		var empty_response = new getAllResponse();
		empty_response.item_info = new List<ItemInfo>() ;
		empty_response.memoria_info = new List<EquipIntPair>() ;
		empty_response.summon_info = new List<SummonData>() ;
		WindowCallBack on_closed = null ;
		on_closed = () => {
			GameSystem.instance.pool_system.Despawn( "Menu", spawned_popup, 0.0f ) ;
			NextState();
			popup_component.close_callback -= on_closed ;
		} ;

		popup_component.Initialize( empty_response ) ;
		popup_component.close_callback += on_closed ;
		popup_component.Open() ;
	}
}
