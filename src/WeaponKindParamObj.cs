/*
 * Holds a WeaponKindParam reference in a ScriptableObject asset for Unity to serialize.
 */
using UnityEngine;
using BattleParam;

[System.Serializable]
public class WeaponKindParamObj : ScriptableObject
{
	[SerializeField]
	public WeaponKindParam param_;

}
