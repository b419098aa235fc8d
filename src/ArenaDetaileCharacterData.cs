/*
 * Shows one enemy character's costume and weapon as pooled equip icons and reports taps with the
 * character's index. SetCharacterData spawns both icons as children and records them. OnDespawned
 * returns the icons to the "Menu" pool. The pool is fetched in Awake, which runs before
 * SetCharacterData is called.
 */
using UnityEngine;
using System.Collections.Generic; 

public delegate void ArenaDetaileCharacterDataCallBack(ArenaDetaileCharacterData select, int call_back_key);	// コールバック

public class ArenaDetaileCharacterData : MonoBehaviour
{
	ArenaDetaileCharacterDataCallBack call_back_;
	ArenaEnemySoloData character_data_;

	PoolSystem pool_;

	// スポーンオブジェ
	[SerializeField]
	Transform spawn_costume_obj_;
	[SerializeField]
	Transform spawn_weapon_obj_;

	[SerializeField]
	List<Vector3> icon_pos_ = new List<Vector3>();

	/// <summary>
	/// Tracks spawned icons so OnDespawned can return them to the pool. Clearing the list
	/// afterwards stops a reused object from despawning the same icons twice.
	/// </summary>
	private List<Transform> spawn_list_ = new List<Transform>();

	void Awake()
	{
		pool_ = GameSystem.instance.pool_system;
	} 

	// 起動
	public void SetCharacterData(ArenaEnemySoloData in_enemy, ArenaDetaileCharacterDataCallBack call_back)
	{
		character_data_ = in_enemy;

		//コールバック
		call_back_ = call_back;

		// The ids are collected in the order costume, then weapon; id[0] and id[1] are read back
		// below.
		List<int> id = new List<int>();
		id.Add(in_enemy.costume_.id);
		id.Add(in_enemy.weapon_.id);

		//衣装アイコンをスポーンさせる
		Transform costume = pool_.Spawn("Menu", spawn_costume_obj_,
									   Vector3.zero, Quaternion.identity, transform);
		MenuEquipIcon costume_ctrl = costume.GetComponent<MenuEquipIcon>();

		//衣装の設定
		costume_ctrl.transform.transform.localPosition = icon_pos_[0];
		// Both icons are drawn at 80% size.
		costume_ctrl.transform.localScale = new Vector3( 0.8f , 0.8f , 0.8f );
		costume_ctrl.InitIcon(id[0], in_enemy.costume_.level, in_enemy.costume_.rare);

		spawn_list_.Add(costume);

		Transform weapon = pool_.Spawn("Menu", spawn_weapon_obj_,
									   Vector3.zero, Quaternion.identity, transform);
		MenuEquipIcon weapon_ctrl = weapon.GetComponent<MenuEquipIcon>();
		weapon_ctrl.transform.transform.localPosition = icon_pos_[1];
		weapon_ctrl.transform.localScale = new Vector3( 0.8f , 0.8f , 0.8f );

		//装備の設定
		weapon_ctrl.InitIcon(id[1], in_enemy.weapon_.level, in_enemy.weapon_.rare);

		spawn_list_.Add(weapon);
	}

	void Push()
	{
		if(call_back_ != null)
		{
			// Reports the character's index_, not a list position.
			call_back_(this, character_data_.index_);
		}
	}

	void OnDespawned()
	{
		foreach(Transform t in spawn_list_)
		{
			pool_.Despawn("Menu",t,0.0f);
		}
		
		spawn_list_.Clear();
	}
};
