/*
 * Result popup for a finished synthesis. On spawn it shows the item's name in a formatted message
 * and plays an opening scale animation with input off. Once open, it enables the screen collider
 * and pushes a back-key handler. A tap or back press plays the animation in reverse and then moves
 * to "PushButton".
 */
using System.Collections;
using UnityEngine;

public class PieceResultWindow : MenuPrefabBase
{
	[SerializeField]
	private UILabel label_;
	[SerializeField]
	private MenuScaleAnimation anim_;
	[SerializeField]
	private BoxCollider collider_;


	private void OnSpawned()
	{
		collider_.enabled = false;

		GameSystem.instance.button_system.state = ButtonState.Off;
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0006", false );
		GameObject obj = GameObject.Find( "PieceMain" );
		PieceMain main = obj.GetComponent<PieceMain>();

		TextManager manager = GameSystem.instance.text_manager;
		label_.text = string.Format( manager.GetTextData( "piece_synthesis_result" ).text, Seven.GetName( main.recipe_data_.exchange_item_id_ ) );

		StartCoroutine( OpenPopup() );
	}


	private void PushScreenCollider()
	{
		// Pops the back-key handler pushed in OpenPopup and disables the collider, so a second tap
		// or back press cannot start another close.
		GameSystem.instance.button_system.back_key.enabled = false;
		GameSystem.instance.button_system.back_key.Pop();
		collider_.enabled = false;

		StartCoroutine( ClosePopup() );
	}


	private IEnumerator OpenPopup()
	{
		anim_.play();

		while( !anim_.isEnd() )
		{
			yield return null;
		}

		// Input and the close collider come on only after the open animation has finished.
		GameSystem.instance.button_system.state = ButtonState.Popup;
		collider_.enabled = true;
		GameSystem.instance.button_system.back_key.enabled = true;
		GameSystem.instance.button_system.back_key.Push( PushScreenCollider );
	}

	private IEnumerator ClosePopup()
	{
		anim_.reverse();

		while( !anim_.isEnd() )
		{
			yield return null;
		}

		GameSystem.instance.button_system.back_key.enabled = true;
		GameSystem.instance.button_system.state = ButtonState.Normal;
		NextState( "PushButton" );
	}
}
