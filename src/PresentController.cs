using System.Collections;
using UnityEngine;
using WebClient.Struct;

/// <summary>
/// One present of the present list: its name and count. Tapping it asks with the send popup, and
/// OK sends it to the selected character and plays the character's reaction.
/// </summary>
public class PresentController : MonoBehaviour
{
	[SerializeField]
	private UILabel name_label_ = null;		//!< アイテム名
	[SerializeField]
	private UILabel num_label_ = null;		//!< 所持数

	private UserItem item_ = null;

	public void SetItem( UserItem item )
	{
		item_ = item;
		name_label_.text = Seven.GetName( item.master_id );
		num_label_.text = "×" + item.num;
	}

	void OnClick()
	{
		PresentSendPopup popup = PresentMain.Instance.SendPopup;
		popup.ItemID = item_.master_id;
		popup.ok_call_back = SendPresent;
		popup.no_call_back = null;
		popup.Open();
	}

	/// <summary>
	/// Runs on the screen's main, since the list that holds this object is built again meanwhile.
	/// </summary>
	void SendPresent()
	{
		PresentMain main = PresentMain.Instance;
		main.StartCoroutine( SendPresentCoroutine( main, item_.master_id ) );
	}

	static IEnumerator SendPresentCoroutine( PresentMain main, int present_id )
	{
		GameSystem game_system = GameSystem.instance;
		game_system.button_system.state = ButtonState.Off;
		game_system.loading.play();
		sendPresentAPI api = new sendPresentAPI();
		api.Request( game_system.data_system.user_param.session_id, present_id, game_system.data_system.menu_system.SelectedMemberData.master_id );
		yield return api.WaitForEnd();
		game_system.loading.end();
		if( api.is_error )
		{
			game_system.button_system.state = ButtonState.Normal;
			game_system.button_system.back_key.enabled = true;
			yield break;
		}
		yield return main.StartCoroutine( main.OpenADVWindow( api.response ) );
	}
}
