/*
 * Attaches equipment models to named locator transforms on a character, and loads their prefabs
 * first when needed. LoadAvatarModel requests each SetObject that is not yet downloaded, stores
 * the prefab whose name matches on set_gameobject, and keeps is_loading true until every requested
 * item is accounted for. SetObject finds and caches the locator that matches set_kind, asks the
 * manager for an instance, parents it, and applies the pose, layer and shader. Init must provide
 * the manager before SetObject runs, and LocatorReset clears the cached locators when the model
 * changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ModelPrefabLoader : MonoBehaviour {

    CharacterResourcesManager manager_ = null;
	private int loading_Count = 0;
	public bool is_loading 
	{
		get{ return loading_Count > 0;}
	}

    public void Init(CharacterResourcesManager manager)
    {
        manager_ = manager;
    }

	private List<Transform> weapon_locator_list_ = new List<Transform>();

    public void LocatorReset()
    {
        // Clears the cached locators and weapon_locator_list_.
        for (int i = 0; i < parents.Length; ++i) { parents[i] = null; }
        weapon_locator_list_.Clear();
    }

	public void WeaponActive(bool active)
	{
		foreach (Transform tf in weapon_locator_list_)
		{
			tf.gameObject.SetActive(active);
		}
	}

    /// <summary>
    /// There is one slot per LocatorKind value, indexed by the integer value of set_kind.
    /// </summary>
    Transform[] parents = new Transform[Enum.GetValues(typeof(LocatorKind)).Length];    // ロケータを格納。
	/// <summary>
	/// Set only attaches. It expects set_gameobject to be filled already, for example by
	/// LoadAvatarModel.
	/// </summary>
	public void Set(List<AvatarEquipmentClass> setObjects)
	{
        if(setObjects != null && setObjects.Count > 0)
        {
            foreach (var o in setObjects)
			{
                foreach (SetObject obj_param in o.setObjectList)
				{
                    SetObject(obj_param);
                }
            }
        }
	}

// トレジャーで装備等を持っているオブジェクトを指定したロケーターに持たせる
	private IEnumerator SetAvatar(AvatarEquipmentClass equipment)
	{

		yield return StartCoroutine(LoadAvatarModel(equipment));
		foreach (SetObject obj_param in equipment.setObjectList)
		{
			this.SetObject (obj_param);
		}
		   
	}

	// ロケーターに持たせるオブジェクト達を読込む
	public IEnumerator LoadAvatarModel(AvatarEquipmentClass equipment)
	{
		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;

		// ロード回数をプラスする
		loading_Count += equipment.setObjectList.Count;

		foreach (SetObject obj_param in equipment.setObjectList)
        {
			if(obj_param.is_downloaded)
			{
				loading_Count--;
				continue;
			}

			AssetsDataLoad.AssetsData data = equipment.GetAssetsData();

			// The callback keeps the first GameObject asset whose name equals object_name. If none
			// matches, set_gameobject stays unchanged.
			data.callback = (in_data) =>{
				// ロード回数をマイナスする
				loading_Count--;

				foreach (var target_prefab in in_data.assets_list){
                    if (target_prefab is GameObject){
                        var prefab = target_prefab as GameObject;
						if(prefab.name == obj_param.object_name)
                        {
							obj_param.set_gameobject = prefab;
                            break;
						}
                    }
				} 
			}; 
			// Loads run one after another because each one is awaited before the next item.
			yield return StartCoroutine (assets_data_load.loadAsset (data));
		}
	}

	public Transform SetObject(SetObject obj_param)
	{

		if(parents[(int)obj_param.set_kind] == null)
		{
			// 脊椎、肩、左右、腰にモデルのロケータパーツをセットします。
			var pare = Utility.GetChildTrans(transform, obj_param.set_kind.ToString());
			if(pare != null){
				parents[(int)obj_param.set_kind] = pare;

				// Kinds whose integer value is 0 to 3 are also recorded as weapon locators, so
				// WeaponActive can show or hide them.
				if((int)obj_param.set_kind <=3){
					weapon_locator_list_.Add(parents[(int)obj_param.set_kind]);
				}
				
			}else{
				// When no child has the kind's name, nothing is attached and null is returned.
				Debug.LogWarning("missing locator = " + obj_param.set_kind.ToString());

				return null;
			}
		}

		Transform getModelData = manager_.SetEquipment(obj_param.set_gameobject.transform);
		// Passing false keeps local values, so the angle and position below are relative to the
		// locator.
		getModelData.SetParent(parents[(int)obj_param.set_kind].transform, false);
		Utility.SetLayerAll(getModelData, getModelData.parent.gameObject.layer);
		getModelData.localScale = Vector3.one;
		getModelData.localEulerAngles = obj_param.set_angle;
		getModelData.localPosition = obj_param.set_position;
		
		
		Utility.FindSetShader (getModelData.transform);
		
		// キャラクターのシェーダを別のシェーダに置き換える
		foreach (Renderer r in getModelData.GetComponentsInChildren<Renderer>())
        {
			// Reading Renderer.material gives this renderer its own material instance before the
			// shader is swapped. The replacement comes from common resources at the manager's
			// shader quality.
			if(r.material.shader.name.Contains("Character"))
            {
				if(manager_!=null)
				{
					r.material.shader = GameSystem.instance.common_resources.get_body_shader (manager_.shader_high, r.material.shader);
				}
				else
				{
					r.material.shader = GameSystem.instance.common_resources.get_body_shader (CharacterResourcesManager.ShadarQuality.kBase, r.material.shader);
				}
			}
		}
		
		Utility.SetLayerChildrens (getModelData, LayerMask.NameToLayer ("Character"));
		
		return getModelData;

	}
}
