using UnityEngine;

/// <summary>
/// A prefab that the menu made from a script.
/// </summary>
public delegate void CreatePrefabCallBack( GameObject in_object );
