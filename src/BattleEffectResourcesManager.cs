/*
 * Queues wanted effect names under asset bundle names, then loads those bundles in a coroutine and
 * registers each matching GameObject in effect_data_. The AddList methods build the bundle name
 * from a weapon, skill id, enemy model or model name. The coroutine waits for shadar_loaded, loads
 * the two common bundles and takes matches from them first, then loads only the bundles that still
 * have names left. Unload stops the coroutine and clears the registered effects and both flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleEffectResourcesManager : MonoBehaviour
{
	[SerializeField]
	public BattleEffectData	effect_data_;

	bool 					is_load_ = false;
	bool 					is_loading_ = false;
	Coroutine				load_coroutine_ = null;

	Dictionary<string, List<string>>	effect_name_list_ = new Dictionary<string, List<string>>();

	public bool					is_load
	{
		get { return is_load_; }
	}

	public bool					is_loading
	{
		get { return is_loading_; }
	}

	public Transform GetEffect(string effect_name)
	{
		return effect_data_.GetEffect(effect_name);
	}

	public void AddListWeaponNormalAttack(Weapon weapon, string effect_name)
	{
		AddList("ef_"+weapon.ToString().ToLower()+"_attack_00", effect_name);
	}

	public void AddListWeaponSkill(Weapon weapon, int id, string effect_name)
	{
		// The id is zero-padded to two digits, so id 3 gives ef_skill_<weapon>_03.
		AddList("ef_skill_"+weapon.ToString().ToLower()+ "_"+ id.ToString("D2"), effect_name);
	}

	public void AddListEnemySkill(int model_id, string effect_name)
	{
		var enemy = GameSystem.instance.data_system.resources_data_system.GetEnemyModel(model_id);
		AddList("ef_enemy_" + enemy.enemy_model_name, effect_name);
	}
	
	public void AddListSpecialSkill(Weapon weapon, int id, string effect_name)
	{
		AddList("ef_special_"+weapon.ToString().ToLower()+ "_"+ id.ToString("D2"), effect_name);
	}

	public void AddListStartSpecial(string model_name, string effect_name)
	{
		AddList("ef_start_" + model_name, effect_name);
	}

	public void AddListSummonSkill(string model_name, string effect_name)
	{
		AddList("ef_summons_" + model_name, effect_name);
	}

	void AddList(string skill_name, string effect_name)
	{
		// An effect already in effect_data_ is skipped before any bundle is chosen.
		if (effect_data_.ContainsEffect(effect_name))
		{
			return;
		}
		// A null bundle name is queued under the common bundle, which the coroutine loads first.
		if (skill_name == null)
		{
			skill_name = "ef_common";
		}
		if (!effect_name_list_.ContainsKey(skill_name))
		{
			effect_name_list_.Add(skill_name, new List<string>(){ effect_name });
		}
		else if (!effect_name_list_[skill_name].Contains(effect_name))
		{
			effect_name_list_[skill_name].Add(effect_name);
		}
	}

	/// <summary>
	/// ロード.
	/// </summary>
	public void			Load()
	{
		// Calls made while a load runs start nothing. After a load finishes, is_loading_ is false
		// again, so another call restarts the coroutine.
		if (!is_loading_)
		{
			is_loading_ = true;
			load_coroutine_ = StartCoroutine(effect_load_());
		}
	}

	public void Unload()
	{
		// Names still queued stay in effect_name_list_, so a later Load requests them again.
		if (load_coroutine_ != null)
		{
			StopCoroutine(load_coroutine_);
		}
		effect_data_.Unload();
		is_loading_ = false;
		is_load_ = false;
	}

	private IEnumerator effect_load_()
	{
		GameSystem.instance.common_resources.ShadarLoad();

		is_loading_ = true;
		while(!GameSystem.instance.common_resources.shadar_loaded)
		{
			yield return null;
		}

		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
		AssetsDataLoad.AssetsData common_data = GetEffectLoadAssetData("ef_common");
		AssetsDataLoad.AssetsData summon_common_data = GetEffectLoadAssetData("ef_summons_common");
		yield return StartCoroutine(assets_data_load.loadAsset(common_data));
		yield return StartCoroutine(assets_data_load.loadAsset(summon_common_data));
		// A copy of the pairs is enumerated so that keys added by AddList while the coroutine
		// yields don't invalidate the enumeration. Such keys aren't loaded in this pass and are
		// cleared at the end.
		foreach (KeyValuePair<string, List<string>> effect_name in new List<KeyValuePair<string, List<string>>>(effect_name_list_))
		{
			if (effect_name.Value.Count > 0)
			{
				// Walks backward so that RemoveAt doesn't shift names not yet checked. Each name
				// found in the common bundle is registered and dropped.
				for (int i = effect_name.Value.Count-1; i >=0; --i)
				{
					foreach(var assets in common_data.assets_list)
					{
						if(assets is GameObject)
						{
							GameObject assets_ = assets as GameObject;
							if(effect_name.Value[i] == assets_.name)
							{
								effect_data_.SetEffect(assets_.name, assets_.transform);
								effect_name.Value.RemoveAt(i);
								break;
							}
						}
					}
				}
				// The same match runs against the summon common bundle for any names still left.
				for (int i = effect_name.Value.Count-1; i >=0; --i)
				{
					foreach(var assets in summon_common_data.assets_list)
					{
						if(assets is GameObject)
						{
							GameObject assets_ = assets as GameObject;
							if(effect_name.Value[i] == assets_.name)
							{
								effect_data_.SetEffect(assets_.name, assets_.transform);
								effect_name.Value.RemoveAt(i);
								break;
							}
						}
					}
				}
			}
			// The callback built by GetEffectLoadAssetData registers and removes this bundle's
			// matches.
			if (effect_name_list_[effect_name.Key].Count > 0)
			{
				AssetsDataLoad.AssetsData	asset_ = GetEffectLoadAssetData(effect_name.Key);
				yield return StartCoroutine(assets_data_load.loadAsset(asset_));
			}
		}
		is_loading_ = false;
		is_load_ = true;
		// Names no bundle contained are dropped here, and GetEffect returns the placeholder for
		// them.
		effect_name_list_.Clear();
	}

	public AssetsDataLoad.AssetsData GetEffectLoadAssetData(string skill_name)
	{
		AssetsDataLoad.AssetsData asset_ = new AssetsDataLoad.AssetsData();
		asset_.path = "AssetBundle/Effect/";
		asset_.name = skill_name;
		asset_.is_platform = true;
		// Captures skill_name, registers loaded GameObjects whose names are queued under it and
		// removes them, stopping once that list is empty.
		asset_.callback = (AssetsDataLoad.AssetsData in_date)=>{
			if (effect_name_list_.ContainsKey(skill_name))
			{
				foreach (var assets in in_date.assets_list)
				{
					if(assets is GameObject)
					{
						GameObject assets_ = assets as GameObject;
						if (effect_name_list_[skill_name].Contains(assets_.name))
						{
							effect_data_.SetEffect(assets_.name, assets_.transform);
							effect_name_list_[skill_name].Remove(assets_.name);
							if (effect_name_list_[skill_name].Count <= 0)
							{
								break;
							}
						}
					}
				}
			}
		};
		return asset_;
	}
}
