/*
 * Popup that confirms restoring a memoria from pieces. On spawn it reads the selected recipe from
 * the scene's PieceMain, shows the item's icon and name, and enables the yes button only when the
 * held piece count reaches need_count. Yes sends the restoration request. On success the returned
 * memoria list is stored on PieceMain, the popup closes, the menu moves to "ConnectionSuccess" and
 * the pieces are deducted. Failure or No closes and moves to "BackButton". Closing despawns the
 * icon cell and clears the flag.
 */
using WebClient;
using WebClient.API;
using UnityEngine;

public class PieceConfirmationWindow : PopupBase
{
	private PieceMain    main_;
	private Transform    spawn_;
	private PieceRecipeData recipe_data_;
	/// <summary>
	/// Gate checked by PushYesButton; set in OnSpawned from the piece count and cleared again in
	/// OnClosed.
	/// </summary>
	private bool synthesis_flag = false;

	private GameSystem game_system_ = GameSystem.instance;
	private PieceAPI.PieceRestoration api_ = new PieceAPI.PieceRestoration();

	[SerializeField]
	private Transform    spawn_prefab_;
	[Space(10)][SerializeField]
	private UILabel item_name_label_;
	[SerializeField]
	private UILabel confirmation_label_;
	[SerializeField]
	private UISprite    button_sprite_;
	[SerializeField]
	private BoxCollider button_collider_;

	[SerializeField]
	private MenuPrefabBase meun_base_;


	protected override void OnSpawned() 
	{
		// Input is switched off while the popup is built and opened.
		game_system_.button_system.state = ButtonState.Off;

		GameObject obj = GameObject.Find( "PieceMain" );
		main_ = obj.GetComponent<PieceMain>();

		recipe_data_ = main_.recipe_data_;

		//セルを呼び出す
		spawn_ = game_system_.pool_system.Spawn( "Menu", spawn_prefab_, Vector3.zero, Quaternion.identity, this.transform );
		spawn_.localPosition = new Vector3( 0, 100, 0 );
		spawn_.localScale    = Vector3.one;

		//アイコンを呼び出し
		var icon = spawn_.GetComponent<MenuCommonIcon>();
		icon.transform.localScale = new Vector3( 1.1f, 1.1f );
		icon.SetIcon( recipe_data_.exchange_item_id_, false );

		// Integer division by 10000000 selects the name key: for example 23000001 gives 2 (costume
		// key) and 30000005 gives 3 (weapon key). Any other quotient leaves key empty, so only the
		// id string is looked up.
		var category = recipe_data_.exchange_item_id_ / 10000000;
		string key = string.Empty;

		switch( category )
		{
			case 2:
				key = "character_cos_name_";
				break;

			case 3:
				key = "character_wp_name_";
				break;
		}

		item_name_label_.text = GetTextData( key + recipe_data_.exchange_item_id_.ToString() );
		var param = game_system_.data_system.user_param.get_item_data( recipe_data_.piece_id_ );

		// When fewer pieces are held than needed, the yes button is greyed and its collider
		// disabled, so it cannot be tapped.
		if( recipe_data_.need_count > param.item_count )
		{
			synthesis_flag = false;
			button_sprite_.color = Color.gray;
			button_collider_.enabled = false;
			confirmation_label_.text = GetTextData( "piece_not_have" );
		}
		else
		{
			synthesis_flag = true;
			button_sprite_.color = Color.white;
			button_collider_.enabled = true;
			confirmation_label_.text = string.Format( GetTextData( "piece_have" ), recipe_data_.need_count, 1 );
		}

		// Subscribed on each spawn and removed in OnClosed, so a reused pooled popup does not
		// stack handlers.
		close_callback_ += OnClosed;

		Open();
	}


	private string GetTextData( string key )
	{
		return GameSystem.instance.text_manager.GetTextData( key ).text;
	}


	public void PushYesButton()
	{
		if( synthesis_flag )
		{
			RestorationAPI();
		}
	}


	public void PushNoButton()
	{
		Close( () =>
		{
			GameSystem.instance.button_system.state = ButtonState.Normal;
			meun_base_.NextState( "BackButton" );
		}
		);
	}


	protected override void OnBackKey()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003", false );
		PushNoButton();
	}

	// APIステップ
	private void RestorationAPI()
	{
		GameSystem.instance.button_system.state = ButtonState.Off;
		game_system_.loading.play();
		// Handlers are removed before being added, so repeated requests on the same api_ instance
		// register each handler once.
		api_.on_succeeded -= OnSuccess;
		api_.on_failed    -= OnFailed;
		api_.on_end       -= OnEnd;
		api_.on_succeeded += OnSuccess;
		api_.on_failed    += OnFailed;
		api_.on_end       += OnEnd;
		api_.Request( main_.recipe_data_.recipe_id_ );
	}


	private void OnFailed( ErrorClass in_error )
	{
		Close( () =>
		{
			GameSystem.instance.button_system.state = ButtonState.Normal;
			meun_base_.NextState( "BackButton" );
		}
		);
	}


	private void OnEnd()
	{
		game_system_.loading.end();
	}


	private void OnSuccess( WebClient.API.memoria.restorationMemoriaResponse response )
	{
		api_.on_succeeded -= OnSuccess;
		// Stored before closing because the close callback's SynthesisSuccess and later states
		// read PieceMain.
		main_.Restoration_res_list = response.memoria_list;
		Close( () =>
		{
			GameSystem.instance.button_system.state = ButtonState.Off;
			meun_base_.NextState( "ConnectionSuccess" );
			main_.SynthesisSuccess();
		}
		);
	}


	private void OnClosed()
	{
		close_callback_ -= OnClosed;
		// Returns the icon cell spawned in OnSpawned to the "Menu" pool.
		game_system_.pool_system.Despawn( "Menu", spawn_, 0f );
		synthesis_flag = false;
	}


	protected override ButtonState state_on_completely_opened
	{
		get { return ButtonState.Window; }
	}
}
