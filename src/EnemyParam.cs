/*
 * Declares EnemyPartyObj, a ScriptableObject asset type with no fields, and EnemyParamObj, an
 * empty serializable class.
 */
using UnityEngine;
using BattleParam;

[CreateAssetMenu(fileName = "PartyWeaponObj", menuName = "ScriptableObject/EnemyPartyObj", order = 0)]
public class EnemyPartyObj : ScriptableObject
{
}

[System.Serializable]
public class EnemyParamObj {
}
