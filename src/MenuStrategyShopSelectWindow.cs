/*
 * Window where the player chooses which team receives the shop item being bought. On Start it
 * builds the team windows through the team manager, sets their button type and registers itself on
 * StrategyMain. While it is enabled, the team manager is in shop mode, so picking a team does not
 * change the current party number. Confirming records the purchase on the matching shop plate. It
 * then either heals the selected team and waits for the gauge animation before moving on, or moves
 * straight to the next state.
 */
using UnityEngine;

public class MenuStrategyShopSelectWindow : MenuPrefabBase {
	#region ~インスペクター
	[ SerializeField ]
	private MenuStrategyTeamManager team_manager_ = null;
	#endregion

	private StrategyMain main_ = null;

	//============================================================
	//---------=インスタンス化=---------
	//============================================================
	void Start()
	{
		GameObject mains = GameObject.Find( "StrategyMain" );
		main_ = mains.GetComponent< StrategyMain >();
		team_manager_.CreateTeamWindow( main_ );

		team_manager_.SetButtonType( ButtonState.Window );

		main_.shop_select_window_ = GetComponent< MenuStrategyShopSelectWindow >();
	}
	//============================================================

	//============================================================
	//---------=アクティブ切り替え時=---------
	//============================================================
	void OnEnable()
	{
		team_manager_.is_shop_ = true;
		GameSystem.instance.button_system.state = ButtonState.Window;
	}
	//============================================================

	//============================================================
	//---------=決定ボタン=---------
	//============================================================
	public void PushOKButton()
	{
		//アイテムの使用可能状況の更新
		main_.shop_plate_list[main_.select_item_.shop_data.item_id - 1].BuyItem( 1 );

		GameSystem.instance.button_system.state = ButtonState.All;
		// Leaving shop mode lets later team selections update the current party number again.
		team_manager_.is_shop_ = false;
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0002" );
		// Item id 1 heals the selected team by 500 per member; every other item goes to the next
		// state at once.
		if( main_.select_item_.shop_data.item_id == 1 )
		{
			HealingParty( 500 );
		}
		else
		{
			NextState( "Next" );
		}
	}

	//============================================================
	//---------=戻るボタン=---------
	//============================================================
	public void PushBackButton()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003" );
		GameSystem.instance.button_system.state = ButtonState.All;
		team_manager_.is_shop_ = false;

		NextState( "Back" );
	}
	//============================================================

	//============================================================
	//---------=チーム全体のHP回復=---------
	//============================================================
	private void HealingParty( int value )
	{
		BattleDataSystem data = GameSystem.instance.data_system.battle_data_system;
		// Adds value to hp_ of each member of the selected party in the battle data. It then
		// animates that team's gauges, with EndGaugeAnimation as the completion callback.
		for( int i = 0; i < data.GetPartyData( team_manager_.select_party_.number ).param_list.Count; i++ )
		{
			data.GetPartyData( team_manager_.select_party_.number ).param_list[ i ].hp_ += value;
		}

		team_manager_.UpDateDetail( value, EndGaugeAnimation );
	}

	public void EndGaugeAnimation( int num )
	{
		main_.menu_strategy_.ReloadParty( num );
		// Earlier callbacks only reload that party. Once the menu reports every animation
		// finished, it clears the flags, reenables window buttons, copies the refreshed party into
		// StrategyMain and advances.
		if( main_.menu_strategy_.AllAnimationEnd() == true )
		{
			main_.menu_strategy_.ChangeAllAnimationFlag( false );
			GameSystem.instance.button_system.state = ButtonState.Window;
			main_.party_data_[num] = team_manager_.GetPartyData( num );
			NextState( "Next" );
		}
	}
}
