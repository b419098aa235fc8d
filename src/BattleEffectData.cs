/*
 * Maps effect names to loaded transforms. The first registration of a name is kept, and lookups of
 * unknown names fall back to an empty child object created in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleEffectData : MonoBehaviour
{
	Transform dummy_data_;
	Dictionary<string, Transform> effect_data_dic_ = new Dictionary<string, Transform>();

	private void Start()
	{
		dummy_data_ = new GameObject("dummy_effect").transform;
		dummy_data_.parent = transform;
	}

	public void SetEffect(string effect_name, Transform trs)
	{
		if (effect_data_dic_.ContainsKey(effect_name))
		{
			return;
		}
		effect_data_dic_.Add(effect_name, trs);
	}

	public bool ContainsEffect(string effect_name)
	{
		return effect_data_dic_.ContainsKey(effect_name);
	}

	public Transform GetEffect(string effect_name)
	{
		if (effect_data_dic_.ContainsKey(effect_name))
		{
			return effect_data_dic_[effect_name];
		}
		// Unknown names get the placeholder, which is null until Start has run.
		return dummy_data_;
	}

	public void Unload()
	{
		effect_data_dic_.Clear();
	}
}
