/*
 * Runs the mailbox menu scene. Awake creates the mailbox pool tag and starts loading the menu
 * sound effects, and EndCallBack releases both pool tags and the sound list when the scene ends.
 * The main routine is a coroutine that plays a "first obtained" effect for received equipment
 * entries with a matching status, one at a time, waiting for each effect's completion callback
 * before starting the next. Three status bars are looked up from the prefab manager on first use
 * and cached. OpenLumpFlow runs the coroutine and refreshes the bars after an open-all request.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Common.UI;
using WebClient;
using WebClient.API;
using WebClient.Struct;

public class MailboxMain : MenuMainBase {

	/// <summary>
	/// Pool tag for spawned effect instances; Awake creates it and EndCallBack despawns everything
	/// under it.
	/// </summary>
	public const string kSpawn_tag_mailbox = "Mailbox";

	[SerializeField]
	private GameObject first_getting_production ;
	[SerializeField]
	private List<Behaviour> to_be_disabled_while_production ;
	
	[SerializeField]
	private MailListHolder mail_list_holder_;
	public MailListHolder mail_list_holder{ get{ return mail_list_holder_; } }

	MenuCommonIcon icon;

	MenuStatusBar stamina_;
	/// <summary>
	/// The status bar is looked up on first access and cached; jem and battle_poiont work the same
	/// way.
	/// </summary>
	public MenuStatusBar stamina
	{
		get
		{
			if( stamina_ == null ) { stamina_ = prefab_manager_.GetPrefab( "Stamina" ).GetComponent<MenuStatusBar>(); return stamina_; }
			return stamina_;
		}
	}
	MenuStatusBar jem_;
	public MenuStatusBar jem
	{
		get
		{
			if( jem_ == null ) { jem_ = prefab_manager_.GetPrefab( "Jem" ).GetComponent<MenuStatusBar>(); return jem_; }
			return jem_;
		}
	}
	MenuStatusBar battle_poiont_;
	public MenuStatusBar battle_poiont
	{
		get
		{
			if( battle_poiont_ == null ) { battle_poiont_ = prefab_manager_.GetPrefab( "BattlePoint" ).GetComponent<MenuStatusBar>(); return battle_poiont_; }
			return battle_poiont_;
		}
	}

	/// <summary>
	/// The same filter drives the early exit and the selection query, so both agree on which
	/// entries play an effect.
	/// </summary>
	bool FirstGetSelector( EquipIntPair equip_still_pair )
	{
		return equip_still_pair.memoria_data.status == 7 ;
	}
	public IEnumerator StartFirstGettingProduction( IEnumerable<EquipIntPair> earned_equip_still_pairs )
	{
		// With a null or non-matching input the coroutine ends here, before any behaviour is
		// disabled.
		if( earned_equip_still_pairs == null || !earned_equip_still_pairs.Any( FirstGetSelector ) ) { yield break ; }

		// Keeps one entry per master_id in order of first appearance: matching entries with ids 5,
		// 5 and 8 give two effects, for 5 and 8.
		List<EquipIntPair> distincted_pairs = earned_equip_still_pairs
			.Where( FirstGetSelector )
			.GroupBy( pair => pair.memoria_data.master_id )
			.Select( same_master_id_equips => same_master_id_equips.First() )
			.ToList();

		// The home resources are reset once if any selected entry is a costume.
		if( distincted_pairs.Any( pair => Seven.GetDictionaryKind_Enum( pair.memoria_data.master_id ) == GameDefine.TYPE.ITEM_TYPE_COSTUME ) )
		{
			GameSystem.instance.home_resources_manager.HomeResourcesReset();
		}

		bool production_ended = false ;
		// One flag and one callback serve every iteration, so the flag is cleared before each
		// StartEffect.
		System.Action on_production_ended = () => { production_ended = true ; } ;

		foreach( EquipIntPair equip_still_pair in distincted_pairs )
		{
			Transform spawned_product = pool_system.Spawn( kSpawn_tag_mailbox
				, first_getting_production.transform
				, Vector3.zero
				, Quaternion.identity
				, null
				);
			spawned_product.parent = null;
			to_be_disabled_while_production.ForEach( behav => behav.enabled = false );

			MenuGetNewMemoria product_component = spawned_product.GetComponent<MenuGetNewMemoria>();
			production_ended = false ;

			Debug.LogWarning( "still =>" + equip_still_pair.value.ToString() );
			product_component.StartEffect(
				equip_still_pair.memoria_data.master_id,
				equip_still_pair.value,
				on_production_ended
				);

			// The button state is set to Normal while the effect plays, and the state saved here
			// is restored once it ends.
			var origin_button_state = GameSystem.instance.button_system.state ;
			GameSystem.instance.button_system.state = ButtonState.Normal ;
			// Yields one frame at a time until the effect calls on_production_ended.
			while( production_ended == false )
			{
				yield return null ;
			}
			GameSystem.instance.button_system.state = origin_button_state ;

			pool_system.Despawn( kSpawn_tag_mailbox, spawned_product, 0.0f );
			// Waits one frame after the despawn before the next effect spawns.
			yield return null ;
		}

		// end of first getting production
		to_be_disabled_while_production.ForEach( behav => behav.enabled = true );
		yield break;
	}

	protected override void Awake()
	{
		base.Awake();
		// The tag must exist before StartFirstGettingProduction spawns under it.
		pool_system.CreateTag( kSpawn_tag_mailbox );

		this.is_se_loaded = false ;
		// is_se_loaded stays false until the load callback runs.
		game_system.sound_ctrl.SoundDataLoadList( "se/", "sound_menu", () => this.is_se_loaded = true );
	}

	public bool is_se_loaded { get; private set; }

	protected override void InitializeBackKey()
	{
		// The handler pops itself and disables the back key, so one press triggers the back
		// transition only once.
		GameSystem.instance.button_system.back_key.Push( () => {
			GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003", false );
			state_manager_.main_state_controller.NextCallback( "BackButton" );
			GameSystem.instance.button_system.back_key.Pop();
			GameSystem.instance.button_system.back_key.enabled = false ;
		} );
	}

	protected override void EndCallBack()
	{
		base.EndCallBack();
		// Despawns pooled instances under both tags and frees the sound list loaded in Awake.
		pool_system.DespawnAll( "Menu" );
		pool_system.DespawnAll( kSpawn_tag_mailbox );
		game_system.sound_ctrl.SoundDataClear( "sound_menu" );
	}

	protected GameSystem game_system { get { return GameSystem.instance; } }
	protected PoolSystem pool_system { get { return game_system.pool_system; } }
}
