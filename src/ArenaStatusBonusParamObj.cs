/*
 * Holds one ArenaStatusBonusParam in a ScriptableObject asset, created with the object.
 */
using UnityEngine;

[System.Serializable]
public class ArenaStatusBonusParamObj : ScriptableObject
{
	[SerializeField]
	public ArenaStatusBonusParam param_ = new ArenaStatusBonusParam();
}
