/*
 * Builds and manages the column of team windows on the strategy menu, one per party in
 * StrategyMain. CreateTeamWindow spawns the windows from the pool, stacks them vertically, wires
 * their press callback to SelectWindow and selects a starting team. SelectWindow keeps one window
 * highlighted and, outside shop mode, writes the chosen party number to the speedrun system. Other
 * classes read select_party_ and toggle is_shop_. UpDateDetail and GetPartyData index window_list_
 * by party number, so window order must match party numbers.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuStrategyTeamManager : MonoBehaviour {
	#region ~インスペクター
	[ SerializeField ]
	private Transform window_prefab_ = null;
	[ SerializeField ]
	private Vector2 window_pos_ = new Vector2();
	[ SerializeField ]
	private float window_space_ = 0.0f;
	#endregion

	/// <summary>
	/// Party of the window most recently chosen through SelectWindow.
	/// </summary>
	public StrategyPartyData select_party_;

	private List< MenuStrategyTeamWindow > window_list_ = new List< MenuStrategyTeamWindow >();
	private PoolSystem pool_ = null;

	public bool is_shop_ = false;			//ショップを使用時かどうか

	/// <summary>
	/// One flag per spawned window, added in creation order.
	/// </summary>
	public List< bool > end_animation_flag_ = new List< bool >();
	public bool all_animation_end_ = false;

	//============================================================
	//---------=ウインドウのインスタンス化=---------
	//============================================================
	public void CreateTeamWindow( StrategyMain main )
	{
		pool_ = GameSystem.instance.pool_system;
		SpeedrunSystem data = GameSystem.instance.data_system.speedrun_system;
		int own_id = GameSystem.instance.data_system.user_param.select_party_id;
		int spawn_count = 0;
		int window_id = 0;
		bool window_set = false;
		foreach( StrategyPartyData party in main.party_data_ )
		{
			Transform spawn = pool_.Spawn( "Menu", window_prefab_, Vector3.zero, new Quaternion(), main.prefab_manager_.GetAnchor( Anchor.Centor ) );
			// Each window is offset from window_pos_ by window_space_ per index; e.g. with a space
			// of -120, the third window (spawn_count 2) sits 240 below the first.
			spawn.localPosition = new Vector3( window_pos_.x, window_pos_.y + spawn_count * window_space_, 0.0f );
			spawn.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			main.party_window_trans_.Add( spawn );

			//自分のパーティを検知（全滅していたらやり直し）
			if( data.is_dead_party_[party.number] == false && window_set == false )
			{
				window_id = party.number;
				window_set = true;
			}

			end_animation_flag_.Add( false );

			MenuStrategyTeamWindow window = spawn.GetComponent< MenuStrategyTeamWindow >();
			window.SetParty( party, spawn_count, SelectWindow );
			window_list_.Add( window );
			spawn_count++;
		}
		// The user's selected party id is used as a list index. If that party is wiped out, the
		// first surviving party is chosen instead, or window 0 if none survives.
		if( data.is_dead_party_[own_id] == true )
		{
			SelectWindow( window_list_[window_id] );
		}
		else
		{
			SelectWindow( window_list_[own_id] );
		}
	}
	//============================================================

	//============================================================
	//---------=ウィンドウのデータを更新する=---------
	//============================================================
	public void ReloadTeamWindow( List< StrategyPartyData > party_data, int num )
	{
		int count = 0;

		int max = end_animation_flag_.Count;
		for( int i = 0; i < max; i++ )
		{
			if( end_animation_flag_[i] == false )
			{
				break;
			}
		}
		all_animation_end_ = true;
		if( all_animation_end_ == true )
		{
			// Each window is refreshed with the party at the same position in party_data.
			foreach( StrategyPartyData party in party_data )
			{
				window_list_[count].ReloadIcon( party );
				count++;
			}
		}
	}
	//============================================================

	//============================================================
	//---------=ウインドウを押したらそのチームを選択状態にする=---------
	//============================================================
	public void SelectWindow( MenuStrategyTeamWindow push_window )
	{
		foreach( MenuStrategyTeamWindow window in window_list_ )
		{
			if( window == push_window )
			{
				window.SetSelect( true );
				select_party_ = window.party_data_;
				// In shop mode the choice only picks the heal target and leaves the speedrun party
				// number as it was.
				if( is_shop_ == false )
				{
					GameSystem.instance.data_system.speedrun_system.party_number = select_party_.number;
				}
			}
			else
			{
				window.SetSelect( false );
			}
		}
	}
	//============================================================

	//============================================================
	//---------=ボタンの種類を変える=---------
	//============================================================
	public void SetButtonType( ButtonState state )
	{
		foreach( MenuStrategyTeamWindow window in window_list_ )
		{
			window.SetButtonType( state );
		}
	}
	//============================================================

	//============================================================
	//---------=アイコンを更新するアニメーション=---------
	//============================================================
	public void UpDateDetail( int value, StrategyShopEndCallBack call_back, Transform effect = null )
	{
		//そのウィンドウについてるアイコンの取得
		List< BattleParam.CharacterParam > char_param = GameSystem.instance.data_system.battle_data_system.GetPartyData( select_party_.number ).param_list;
		// The party number doubles as the index into window_list_.
		int party_number = select_party_.number;

		//ウィンドウの更新
		window_list_[party_number].UpdateIcon( value, char_param, call_back, effect );
	}
	//============================================================

	//============================================================
	//---------=戦闘準備用に現在のデータを常に送る=---------
	//============================================================
	public StrategyPartyData GetPartyData( int num )
	{
		return window_list_[num].party_data_;
	}
	//============================================================
}
