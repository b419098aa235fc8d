/*
 * Lists the skills of one costume or weapon as pooled rows under a scrolling grid, with the item's
 * flavor text in a label. Each Set method fetches the dictionary entry for the id and returns the
 * previous rows to the "Menu" pool through ParentDespawned. It then spawns one
 * EvolutionInformationDetail row per skill and lays the grid out again. Both paths share
 * master_id_, so a call is skipped when its id equals the last id shown by either one.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolutionInformationManager : MonoBehaviour {
	[SerializeField]
	private Transform skill_effect_prefab_ = null;
	[SerializeField]
	private Transform skill_effect_parent_ = null;
	[SerializeField]
	private UILabel skill_effect_label_ = null;
	[SerializeField]
	private UIScrollView scroll_view_;
	[SerializeField]
	private UIGrid grid_;
	[SerializeField]
	private Transform trans_ = null;
	
	/// <summary>
	/// These hold the dictionary entry fetched by the latest costume or weapon call.
	/// </summary>
	private DictionaryCostume costume = new DictionaryCostume();
	private DictionaryWeapon weapon = new DictionaryWeapon();
	private int master_id_ = 0;
	/// <summary>
	/// Spawned rows are tracked per kind so ParentDespawned can give each one back to the pool.
	/// </summary>
	private List<Transform> costume_trans_list_ = new List<Transform>();
	private List<Transform> weapon_trans_list_ = new List<Transform>();
	
	public void SetCostumeData(DictionaryCostume costume)
	{
		// A bare dictionary entry is treated as rarity 1, so the first skill row carries the
		// arrow.
		UserEquipParam param = new UserEquipParam();
		param.id = costume.weapon_id;
		param.rare = 1;
		SetCostumeData(param);
	}
	public void SetCostumeData(UserEquipParam param = null)
	{
		Transform tmp_transform = null;
		GameSystem system = GameSystem.instance;
		EvolutionInformationDetail detail = null;
		string flavor = string.Empty;
		// A null param leaves the rows already shown as they are.
		if(param != null && master_id_ != param.id)
		{
			master_id_ = param.id;
			// Old rows are cleared before spawning, so rows from the previous item never stay in
			// the grid.
			ParentDespawned ();
			
			costume = system.data_system.dictionary_data_system.GetCostumeDictionary(master_id_);
			flavor = Seven.GetFlavor(master_id_, 0);
			skill_effect_label_.text = flavor;
			
			for(int i = 0;i < costume.skill_.Count;i++)
			{
			tmp_transform = system.pool_system.Spawn ("Menu", skill_effect_prefab_, Vector3.zero, Quaternion.identity, null);
			// Each row is reset to zero position and unit scale under the parent, which leaves
			// placement to the grid.
			tmp_transform.parent = skill_effect_parent_;
			tmp_transform.localPosition = Vector3.zero;
			tmp_transform.localScale = Vector3.one;
			tmp_transform.gameObject.SetActive (true);
			costume_trans_list_.Add(tmp_transform);
			detail = tmp_transform.GetComponent<EvolutionInformationDetail>();
			if(param != null)
			{
				// Ranks count skills from 1, so with param.rare 2 the second row gets the arrow.
				detail.SetSkillData(costume.skill_[i],i+1,param.rare);
			}
			else
			{
				detail.SetSkillData(costume.skill_[i],i+1,1);
			}
			
			}
			
			// This runs after all rows are added, so the grid lays out the full set and the view
			// returns to its start.
			scroll_view_.ResetPosition();
			grid_.Reposition ();
		}
	}
	
	public void SetWeaponData(DictionaryWeapon weapon)
	{
		// As with costumes, a dictionary entry is shown at rarity 1.
		UserEquipParam param = new UserEquipParam();
		param.id = weapon.weapon_id;
		param.rare = 1;
		SetWeaponData(param);
	}
	public void SetWeaponData(UserEquipParam param = null)
	{
		Transform tmp_transform = null;
		GameSystem system = GameSystem.instance;
		EvolutionInformationDetail detail = null;
		string flavor = string.Empty;
		
		if(param != null && master_id_ != param.id)
		{
			master_id_ = param.id;
			ParentDespawned ();
			
			weapon = system.data_system.dictionary_data_system.GetWeaponDictionary(master_id_);
			flavor = Seven.GetFlavor(master_id_, 0);
			skill_effect_label_.text = flavor;
			for(int i = 0;i < weapon.skill_.Count;i++)
			{
			tmp_transform = system.pool_system.Spawn ("Menu", skill_effect_prefab_, Vector3.zero, Quaternion.identity, null);
			tmp_transform.parent = skill_effect_parent_;
			tmp_transform.localPosition = Vector3.zero;
			tmp_transform.localScale = Vector3.one;
			tmp_transform.gameObject.SetActive (true);
			weapon_trans_list_.Add(tmp_transform);
			detail = tmp_transform.GetComponent<EvolutionInformationDetail>();
			if(param != null)
			{
				detail.SetSkillData(weapon.skill_[i],i+1,param.rare);
			}
			else
			{
				detail.SetSkillData(weapon.skill_[i],i+1,1);
			}
			}
			
			
			
			scroll_view_.ResetPosition();
			grid_.Reposition ();
		}
	}
	
	public void ParentDespawned()
	{
		PoolSystem pool_system = GameSystem.instance.pool_system;
		
		foreach(Transform tmp_transform in costume_trans_list_)
		{
			// Each row is moved under trans_ before it is despawned, which takes it out of
			// skill_effect_parent_ and the grid.
			tmp_transform.SetParent (trans_);
			pool_system.Despawn ("Menu", tmp_transform, 0f);
		}
		// Clearing the lists keeps the next call from despawning the same rows again.
		costume_trans_list_.Clear ();
		
		foreach(Transform tmp_transform in weapon_trans_list_)
		{
			tmp_transform.SetParent (trans_);
			pool_system.Despawn ("Menu",tmp_transform, 0f);
		}
		weapon_trans_list_.Clear ();
	}
}
