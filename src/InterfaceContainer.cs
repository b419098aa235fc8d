/*
 * Generic container base that stores a MonoBehaviour reference and exposes it as interface T.
 * Validate accepts an object of type T. When T is a Component type, it also accepts a GameObject
 * carrying a T component. GetValidComponent turns such an asset into the matching object or
 * component.
 */
using UnityEngine;

// Editorでインスペクタ上に表示させるための継承元としての各種コンテナ。

/// <summary>
/// 任意のinterfaceを参照できるように基底として利用
/// </summary>
[System.Serializable]
public abstract class InterfaceContainer<T> : InterfaceContainerBase
    where T : class
{
	//----ジェネリッククラスのMonoBehaviourへの型本体はここに

	/// <summary>
	/// 実際のオブジェクト
	/// </summary>
	public T holding_interface
	{
		get { return holding_interface_ as T; }
		set
		{
			// A value of type T that is not a MonoBehaviour becomes null through the as cast.
			if(value is T)
				holding_interface_ = value as MonoBehaviour;
		}
	}

    public bool IsTypeComponent()
    {
        return typeof(Component).IsAssignableFrom(typeof(T));
    }

    public bool IsTypeGameObject()
    {
        return typeof(GameObject).IsAssignableFrom(typeof(T));
    }
    
	protected override bool Validate(Object asset)
	{
        bool is_valid = false;

        if(this.IsTypeComponent() && asset is GameObject)
        {
            is_valid = (asset as GameObject).GetComponent(typeof(T)) != null;
        }
        else
        {
            is_valid = (asset) is T;
        }

		if(!is_valid)
		{
			Debug.LogWarning(typeof(T).Name + "型以外は設定できないよ");
		}
		return is_valid;
	}
	protected override Object GetValidComponent(Object asset)
	{
		if(asset is T)
		{
			return asset;
		}
		if(asset is GameObject)
		{
			return (asset as GameObject).GetComponent(typeof(T));
        }
        return null;
	}
}
