/*
 * A popup that lists an opponent's party as a column of solo plates, with a character window that
 * shows the equipment of whichever plate is tapped. Awake creates that character window once as a
 * child, and OnSpawned caches the pool and starts the open animation. One of three SetDetail
 * overloads then sets the title and rebuilds the party: each plate is spawned from the pool,
 * placed one grid cell below the last, and tracked so ResetParty can return it. The back key
 * closes the popup, waits for the scale animation to end and then despawns the window, and
 * OnDespawned returns the plates and resets the button state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArenaPvpNewDetailWindow : PopupBase
{
	//-------------------------------------------------------------
	private PoolSystem pool_;
	/// <summary>
	/// Only the overload that was called sets its field; the other field keeps whatever it held
	/// before.
	/// </summary>
	private ArenaEnemyData enemy_data_;
	private ArenaRecordData record_data_;
	/// <summary>
	/// This holds every plate spawned since the last ResetParty, so all of them can be returned to
	/// the pool.
	/// </summary>
	private List<Transform> enemy_tr_list_ = new List<Transform>();
	[SerializeField] private UILabel no_member_text_ = null;
	[SerializeField] private UILabel title_text_     = null;
	[SerializeField] private UIGrid party_grid_      = null;
	[SerializeField] private Transform party_prefab_ = null;
	[SerializeField] private Transform party_parent_ = null;
	[SerializeField] private GameObject character_window_prefab_ = null;
	/// <summary>
	/// The window is created once in Awake and reused for every plate tap while this popup exists.
	/// </summary>
	private CharacterWindowManager character_window_ = null;

	//-------------------------------------------------------------
	/*!
		@brief	初期化処理
	*/
	//-------------------------------------------------------------
	public override void Awake()
	{
		// The character window is made with Instantiate rather than the pool, so a pooled popup
		// keeps the same child across spawns.
		var obj = (GameObject)Instantiate( character_window_prefab_ );
		obj.transform.parent   = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale    = Vector3.one;
		character_window_ = obj.GetComponent<CharacterWindowManager>();
		
		// The base Awake runs only after the character window exists.
		base.Awake();
	}
	//-------------------------------------------------------------
	/*!
	@brief	呼ばれた時の処理
	*/
	//-------------------------------------------------------------
	protected override void OnSpawned()
	{
		// The pool must be set here before SetDetail, because SetParty spawns and despawns through
		// it.
		pool_  = GameSystem.instance.pool_system;

		//アニメーションオープン
		base.Open();
	}
	//-------------------------------------------------------------
	/*!
	@brief	消された時の処理
	*/
	//-------------------------------------------------------------
	protected override void OnDespawned()
	{
		//　編成情報削除
		ResetParty();
		// The button state is put back to Normal when the popup goes away, so other screens'
		// button checks see Normal again.
		GameSystem.instance.button_system.state = ButtonState.Normal;
	}
	//-------------------------------------------------------------
	/*!
		@brief	ハードウェアキー
	*/
	//-------------------------------------------------------------
	protected override void OnBackKey()
	{
		PushBackButton();
	}

	//-------------------------------------------------------------
	public void SetDetail( ArenaEnemyData enemy_data, string title_key  )
	{
		enemy_data_             = enemy_data;
		// This overload shows the text for title_key as it is. The other two format the opponent's
		// name into a fixed template.
		title_text_.text        = GameSystem.instance.text_manager.GetTextData( title_key ).text;
		SetParty( enemy_data_.param_ );
	}
	//-------------------------------------------------------------
	public void SetDetail( ArenaEnemyData enemy_data )
	{
		enemy_data_             = enemy_data;
		SetTitle( enemy_data_.name_ );
		SetParty( enemy_data_.param_ );
	}
	//-------------------------------------------------------------
	public void SetDetail( ArenaRecordData record_data )
	{
		// A record's party is shown through the same path as an enemy's, using its param_ list.
		record_data_            = record_data;
		SetTitle( record_data_.name_ );
		SetParty( record_data_.param_ );
	}
	//-------------------------------------------------------------
	private void SetTitle( string name )
	{
		string text = string.Empty;
		string set_text = string.Empty;

		{
			// The name is put into the template's placeholder. For example, a template of "{0}
			// team" with the name "Rival" shows "Rival team".
			text = GameSystem.instance.text_manager.GetTextData( "arena_pvp_detail_name" ).text; 
			set_text = string.Format( text, name );
			title_text_.text = set_text;
		}
	}
	//-------------------------------------------------------------
	private void SetParty( List<ArenaEnemySoloData> enemy_list )
	{
		// The old plates are cleared first, so calling SetDetail again replaces the party instead
		// of adding to it.
		ResetParty();

		int count = 0;
		foreach( ArenaEnemySoloData data in enemy_list )
		{
			Transform trans = null;
			trans = pool_.Spawn( "Menu", party_prefab_, Vector3.zero, Quaternion.identity, party_parent_ );
			// Each plate is placed by hand, one cellHeight lower per entry. With a cellHeight of
			// 120, the third plate (count 2) sits at y = -240.
			trans.localPosition = new Vector3( 0.0f, count * -party_grid_.cellHeight, 0.0f );
			trans.localScale = Vector3.one;
			
			ArenaPvpNewDetailSoloPlate plate = null;
			plate = trans.GetComponent<ArenaPvpNewDetailSoloPlate>();
			// The running count becomes the plate's list id, and every plate reports to this
			// window's PushDetail.
			plate.SetSoloData( count, data, PushDetail );
			enemy_tr_list_.Add( trans );
			count++;
		}

		// デッキが無いとき
		no_member_text_.gameObject.SetActive( enemy_list.Count == 0 );
	}
	//-------------------------------------------------------------
	private void ResetParty()
	{
		// Any spawned plates are returned to the "Menu" pool.
		if( enemy_tr_list_.Count > 0 )
		{
			foreach( Transform mon in enemy_tr_list_ )
			{
				pool_.Despawn( "Menu", mon );
			}
			// The list is cleared so a second reset does not despawn the same transforms again.
			enemy_tr_list_.Clear();
		}
	}

	//-------------------------------------------------------------
	/*!
		@brief	戻るボタンを押した時の処理
	*/
	//-------------------------------------------------------------
	void PushBackButton()
	{
		//閉じる
		base.Close();	// Closeは、記録、PopupのUI OFF

		// The cancel sound plays right after Close starts the closing.
		GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySECancel();

		//アニメーション終了待ち
		StartCoroutine( WaitCloseAnimation() );
	}

	//-------------------------------------------------------------
	/*!
	@brief 詳細表示を押した時の処理
	*/
	//-------------------------------------------------------------
	private void PushDetail( ArenaPvpNewDetailSoloPlate plate, int number ) 
	{
		// The plate's equipment comes from the clones made in SetSoloData, so the character window
		// sees the zeroed status values.
		var weapon = plate.enemy_solo_data_.weapon_;
		var costume = plate.enemy_solo_data_.costume_;

		character_window_.SetWindowData(weapon, costume );
	}

	//-------------------------------------------------------------
	/*!
		@brief アニメーション終了待ち
	*/
	//-------------------------------------------------------------
	private IEnumerator WaitCloseAnimation()
	{
		// The MenuScaleAnimation must be on this same object. Its isEnd is polled once per frame
		// until it reports true.
		MenuScaleAnimation anim_ = GetComponent<MenuScaleAnimation>();

		//アニメーション終了待ち
		while(true) 
		{
			//アニメーション終了
			if( anim_.isEnd() )
			{								
				//終了
				break;
			}
			
			//画面更新
			yield return null;
		}
		// One more frame passes after the animation ends before the window is despawned.
		yield return null;
		
		// The window returns itself to the "Menu" pool as the last step of closing.
		GameSystem.instance.pool_system.Despawn( "Menu", transform );
	}
}
