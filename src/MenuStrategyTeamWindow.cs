/*
 * Displays one team: its label and number, and one character icon per member, spawned into fixed
 * slots. It also has a cursor for selection and a gray-out state for empty or wiped-out teams.
 * SetParty must run before the other methods, because it stores the party data, the press callback
 * and the pool used later. Short taps on an icon go to PushWindow, which reports this window to
 * the owner. Long taps open a skill information window that is spawned once and then reused.
 * During a shop heal, UpdateIcon animates each icon's HP, and EndShop reports the party number
 * back through the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuStrategyTeamWindow : MonoBehaviour {
	#region ~インスペクター
	[ SerializeField ]
	private Common.UI.ButtonObj button_ = null;
	[ SerializeField ]
	private UILabel team_label_ = null;
	[ SerializeField ]
	private UILabel party_number_label_ = null;
	[ SerializeField ]
	private GameObject cursor = null;
	[ SerializeField ]
	private GameObject non_select_label_object_ = null;
	[ SerializeField ]
	private List< ExternalizedUILabel > non_open_label_list_ = null;
	[ SerializeField ]
	private List< LocalizeUILabel > non_open_localize_list_ = null;
	[ SerializeField ]
	private ExternalizedUILabel non_set_label_ = null;
	[ SerializeField ]
	private GameObject gray_out_ = null;
	[ SerializeField ]
	private BoxCollider collider_ = null;
	[ SerializeField ]
	private Transform icon_prefab_ = null;
	[ SerializeField ]
	private Transform skill_information_window_prefab_ = null;
	#endregion

	public StrategyPartyData party_data_;

	public List< Transform > icon_trans_ = new List< Transform >();

	/// <summary>
	/// Slot transforms for the icons, in member order; there must be at least as many slots as
	/// members.
	/// </summary>
	public List< Transform > parent_list_ = new List< Transform >();

	private List< MenuStrategyCharacterIcon > icon_list_ = new List< MenuStrategyCharacterIcon >();

	private StrategyShopEndCallBack shop_call_back_ = null;
	private StrategyTeamWindowCallBack call_back_ = null;
	private PoolSystem pool_ = null;
	private SkillInformationWindow window_ = null;

	//============================================================
	//---------=データをセットする=---------
	//============================================================
	public void SetParty( StrategyPartyData data, int number, StrategyTeamWindowCallBack call_back )
	{
		//パーティデータのセット
		party_data_ = data;
		call_back_ = call_back;

		pool_ = GameSystem.instance.pool_system;

		// Labels are one-based: number 0 shows team 1 and "01".
		team_label_.text = "チーム" + ( number + 1 ).ToString();
		party_number_label_.text = string.Format( "{0:D2}", number + 1 );

		//キャラアイコンをセットする
		int count = 0;

		// pool_ is assigned above first because Reset despawns through it; this returns icons from
		// an earlier SetParty before new ones are spawned.
		Reset();

		//１体も編成していない場合表示変更
		if( data.character_data_.Count == 0 )
		{
			//グレーアウトON
			gray_out_.SetActive( true );
			// An empty team can't be pressed, since its collider is off.
			collider_.enabled = false;

			//選択していないときの下線を非表示
			non_select_label_object_.SetActive( false );

			//未編成ラベルを表示
			non_set_label_.gameObject.SetActive( true );
			non_set_label_.color = Color.gray;
		}
		else
		{
			//編成されている場合（下線を表示）
			non_select_label_object_.SetActive( true );
			non_set_label_.gameObject.SetActive( false );
			foreach( StrategyCharacterData icon in data.character_data_ )
			{
				//キャラクターアイコンのインスタンス化
				Transform spawn = pool_.Spawn( "Menu", icon_prefab_, Vector3.zero, new Quaternion(), parent_list_[count] );
				spawn.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
				spawn.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				icon_trans_.Add( spawn );
				MenuStrategyCharacterIcon icon_window = spawn.GetComponent< MenuStrategyCharacterIcon >();
				icon_window.SetCharacter( icon );
				// Both long and short taps on an icon are routed back into this window.
				icon_window.long_tap_call_back_ = LongTapIcon;
				icon_window.push_call_back_ = PushWindow;
				icon_list_.Add( icon_window );
				count++;
			}

			//HP0なら押せない
			if( GameSystem.instance.data_system.speedrun_system.is_dead_party_[data.number] == true )
			{
				//グレーアウトON
				gray_out_.SetActive( true );
				// A wiped-out team is grayed and unpressable. The first notice label is cleared,
				// and the second shows the all-dead key in red, moved to y 0.
				collider_.enabled = false;

				non_open_localize_list_[0].Key = string.Empty;
				non_open_label_list_[0].color = Color.red;

				non_open_localize_list_[1].Key = "all_dead_party";
				non_open_label_list_[1].color = Color.red;
				non_open_label_list_[1].transform.localPosition = new Vector3( non_open_label_list_[1].transform.localPosition.x, 0.0f, 0.0f );

				foreach( MenuStrategyCharacterIcon icons in icon_list_ )
				{
					icons.DownIcon();
				}
			}
			else
			{
				//グレーアウトOFF
				gray_out_.SetActive( false );
				// Gray-out is switched off explicitly for a living team rather than left as it
				// was.
				collider_.enabled = true;
			}
		}
	}
	//============================================================

	//============================================================
	//---------=チームにセットされているキャラのアイコンを長押し=---------
	//============================================================
	public void LongTapIcon( StrategyCharacterData icon )
	{
		//スキル情報ウインドウを表示
		if( window_ == null )
		{
			// The skill window is spawned only on the first long tap; later taps reopen the same
			// window with the new character's weapon and costume.
			PoolSystem pool = GameSystem.instance.pool_system;
			Transform spawn = null;
			spawn = pool.Spawn( "Menu", skill_information_window_prefab_, Vector3.zero, Quaternion.identity, null );
			// The window is parented under the center anchor of StrategyMain, found by its root
			// path.
			spawn.parent = GameObject.Find( "/StrategyMain" ).GetComponent< StrategyMain >().prefab_manager_.GetAnchor( Anchor.Centor );
			spawn.localPosition = Vector3.zero;
			spawn.localScale = new Vector3( 1.0f, 0.0f, 1.0f );
			window_ = spawn.GetComponent< SkillInformationWindow >();
			window_.Open( icon.weapon_, icon.costume_ );
		}
		else
		{
			window_.Open( icon.weapon_, icon.costume_ );
		}
	}
	//============================================================

	//============================================================
	//---------=アイコンのHPゲージを演出を付けて更新する=---------
	//============================================================
	public void UpdateIcon( int value, List< BattleParam.CharacterParam > param_, StrategyShopEndCallBack call_back, Transform effect )
	{
		//ここにコールバック系とエフェクト系をセット
		shop_call_back_ = call_back;
		for( int i = 0; i < icon_list_.Count; i++ )
		{
			// Icons and party members are matched by index, and each icon is given EndShop as its
			// completion callback.
			icon_list_[i].UpdateHP( party_data_.character_data_[i], value, param_[i], EndShop, effect );
		}
	}

	public void EndShop()
	{
		// Only the party number is reported; the receiver reloads that party and checks whether
		// every animation is done.
		shop_call_back_( party_data_.number );
	}
	//============================================================

	//============================================================
	//---------=チームデータを更新する=---------
	//============================================================
	public void ReloadIcon( StrategyPartyData data )
	{
		party_data_ = data;
		for( int i = 0; i < icon_list_.Count; i++ )
		{
			icon_list_[i].SetHPGauge( party_data_.character_data_[i] );
		}
	}
	//============================================================

	//============================================================
	//---------=ウインドウを押したらコールバック=---------
	//============================================================
	public void PushWindow()
	{
		// Without a callback from SetParty, presses do nothing and play no sound.
		if( call_back_ != null )
		{
			GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );
			call_back_( this );
		}
	}
	//============================================================

	//============================================================
	//---------=選択可能状態に設定する=---------
	//============================================================
	public void SetSelect( bool select )
	{
		cursor.SetActive( select );

		//編成していないときは線とラベルは非表示に
		if( party_data_.character_data_.Count == 0 )
		{
			//選択していないときの下線を非表示
			non_select_label_object_.SetActive( false );
		}
		else
		{
			// For a filled team, the underline shows only while the team is not selected, the
			// opposite of the cursor.
			non_select_label_object_.SetActive( !select );
		}
	}
	//============================================================

	//============================================================
	//---------=各チームウィンドウの種類を変える=---------
	//============================================================
	public void SetButtonType( ButtonState state )
	{
		button_.state = state;
	}
	//============================================================

	//============================================================
	//---------=アイコンをリセットする=---------
	//============================================================
	public void Reset()
	{
		// Icons are despawned through pool_, so SetParty must already have assigned it.
		foreach( MenuStrategyCharacterIcon icon in icon_list_ )
		{
			pool_.Despawn( "Menu", icon.transform );
		}
		icon_list_.Clear();
	}
	//============================================================
}
