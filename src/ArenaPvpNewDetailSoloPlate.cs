/*
 * Shows one opponent party member as a costume icon, a weapon icon and six summed stat labels, and
 * forwards taps to the window that spawned it. OnSpawned must run before SetSoloData, because the
 * icon setters spawn through the pool it caches. SetSoloData replaces the data's costume and
 * weapon with clones and then runs the three setters in order. The icon setters zero each clone's
 * status, and SetStatus calculates from those same modified clones. The public enemy_solo_data_
 * field is how the detail window reads the equipment back after a tap.
 */
using UnityEngine;

/// <summary>
/// The callback gets the plate and the list_id passed to SetSoloData, so the handler can read that
/// plate's enemy_solo_data_.
/// </summary>
public delegate void ArenaPvpDetailSoloPlateCallBack( ArenaPvpNewDetailSoloPlate in_plate, int in_number );

//-------------------------------------------------------------
/*!
	@brief	デッキ情報
*/
//-------------------------------------------------------------
public class ArenaPvpNewDetailSoloPlate : MenuPrefabBase
{
	//-------------------------------------------------------------
	enum Status
	{
		/// <summary>
		/// The values are used as indices into status_text_, so that array needs at least six
		/// labels in this order, HP at index 0 through CRI_POW at 5.
		/// </summary>
		HP	 = 0,
		ATK,
		DEF,
		SPD,
		CRI_PER,
		CRI_POW,
	};

	//-------------------------------------------------------------
	private ArenaPvpDetailSoloPlateCallBack call_back_;
	/// <summary>
	/// This is set in OnSpawned. SetCostume and SetWeapon would fail if SetSoloData ran before the
	/// plate was spawned.
	/// </summary>
	private PoolSystem pool_;

	//-------------------------------------------------------------
	[System.NonSerialized]
	public ArenaEnemySoloData enemy_solo_data_;
	/// <summary>
	/// The index is returned unchanged through call_back_ when the plate is tapped.
	/// </summary>
	private int list_id_;

	//-------------------------------------------------------------
	[SerializeField] private Transform costume_parent_ = null;
	[SerializeField] private Transform weapon_parent_ = null;
	[SerializeField] private Transform common_icon_prefab_ = null;
	[SerializeField] private UILabel[] status_text_ = null;

	//-------------------------------------------------------------
	private Transform weapon_icon_ = null;
	private Transform costume_icon_ = null;
	/// <summary>
	/// Both are rebuilt on every SetStatus call from the current clones.
	/// </summary>
	private CalculatedEquipParam costume_param_;
	private CalculatedEquipParam weapon_param_;
	

	//-------------------------------------------------------------
	/*!
	@brief	呼ばれた時の処理
	*/
	//-------------------------------------------------------------
	void OnSpawned()
	{
		// The pool is cached here because the icon setters spawn through it.
		pool_              = GameSystem.instance.pool_system;
	}

	//-------------------------------------------------------------
	/*!
	@brief	消された時の処理
	*/
	//-------------------------------------------------------------
	void OnDespawned()
	{
	}

	//-------------------------------------------------------------
	public void SetSoloData( int list_id, ArenaEnemySoloData enemy_solo_data, ArenaPvpDetailSoloPlateCallBack call_back )
	{
		call_back_              = call_back;
		list_id_                = list_id;
		enemy_solo_data_        = enemy_solo_data;

		// Parameter変更が本人に行かないようにするためCloneする
		enemy_solo_data_.costume_ = enemy_solo_data_.costume_.Clone();
		enemy_solo_data_.weapon_  = enemy_solo_data_.weapon_.Clone();

		// The order matters: SetCostume and SetWeapon set status to 0 on the clones before
		// SetStatus reads them, so the stats never include that status.
		SetCostume();
		SetWeapon();
		SetStatus();
	}
	//-------------------------------------------------------------
	private void SetCostume()
	{
		if( costume_icon_ == null )
		{
			// The icon is spawned only on the first call. Later calls reuse it and only
			// re-initialise it.
			costume_icon_   = pool_.Spawn( "Menu", common_icon_prefab_, Vector3.zero, Quaternion.identity, costume_parent_ );
			costume_icon_.localScale = Vector3.one;
			costume_icon_.localPosition = Vector3.zero;

			Utility.RefreshParentPanel( costume_icon_ );
		}

		MenuEquipIcon icon = costume_icon_.GetComponent<MenuEquipIcon>();
		// Because the write goes to the clone, SetStatus also calculates from this zeroed status.
		enemy_solo_data_.costume_.status = 0;	// マイナスステータスは出さない
		icon.InitIcon( enemy_solo_data_.costume_ );
	}
	//-------------------------------------------------------------
	private void SetWeapon()
	{
		if( weapon_icon_ == null )
		{
			weapon_icon_   = pool_.Spawn( "Menu", common_icon_prefab_, Vector3.zero, Quaternion.identity, weapon_parent_ );
			weapon_icon_.localScale = Vector3.one;
			weapon_icon_.localPosition = Vector3.zero;

			Utility.RefreshParentPanel( weapon_icon_ );
		}

		MenuEquipIcon icon = weapon_icon_.GetComponent<MenuEquipIcon>();
		enemy_solo_data_.weapon_.status = 0;	// マイナスステータスは出さない
		icon.InitIcon( enemy_solo_data_.weapon_ );
	}
	//-------------------------------------------------------------
	private void SetStatus()
	{
		// Each piece is calculated on its own with the Rack calculation type, and the results are
		// added together below.
		costume_param_     = new CalculatedEquipParam( enemy_solo_data_.costume_, CalculatedEquipParam.CalculationType.Rack );
		weapon_param_      = new CalculatedEquipParam( enemy_solo_data_.weapon_ , CalculatedEquipParam.CalculationType.Rack );

		// Each stat is the costume value plus the weapon value. For example, costume hp 120 and
		// weapon hp 80 give 200, before any link bonus.
		int hp_value  = costume_param_.hp + weapon_param_.hp;
		int atk_value = costume_param_.attack + weapon_param_.attack;
		int def_value = costume_param_.defence + weapon_param_.defence;
		int spd_value = costume_param_.speed + weapon_param_.speed;
		int cri_value = costume_param_.critical_rate + weapon_param_.critical_rate;
		int cp_value  = costume_param_.critical_power + weapon_param_.critical_power;

		// A bonus is looked up for this exact costume id and weapon id pair. A null result leaves
		// the plain sums unchanged.
		LinkDataAccessor.LinkData link_data = GameSystem.instance.data_system.dictionary_data_system.link_data.GetData( enemy_solo_data_.costume_.id, enemy_solo_data_.weapon_.id );
		if( link_data != null )
		{
			// Continuing the example, a mod_hp of 30 turns 200 into 230.
			hp_value  += link_data.mod_hp;
			atk_value += link_data.mod_atk;
			def_value += link_data.mod_def;
			spd_value += link_data.mod_spd;
			cri_value += link_data.mod_crit_rate;
			cp_value  += link_data.mod_crit_pow;
		}

		SetParameter( Status.HP,      hp_value );
		SetParameter( Status.ATK,     atk_value );
		SetParameter( Status.DEF,     def_value );
		SetParameter( Status.SPD,     spd_value );
		SetParameter( Status.CRI_PER, cri_value );
		SetParameter( Status.CRI_POW, cp_value );
	}
	//-------------------------------------------------------------
	private void SetParameter( Status status, int value )
	{
		// The enum value is cast to int to pick the label, so each Status writes to one fixed
		// slot.
		status_text_[(int)status].text = value.ToString();
	}

	//-------------------------------------------------------------
	/*!
	@brief	選択した時の処理
	*/
	//-------------------------------------------------------------
	private void PushDetail()
	{
		// The select sound plays even when no callback is set.
		GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();

		if( call_back_ != null )
		{
			call_back_( this, list_id_ );
		}
	}
}
