/*
 * Holds an EnemyKindParam reference in a ScriptableObject asset for Unity to serialize.
 */
using UnityEngine;
using BattleParam;

[System.Serializable]
public class EnemyKindParamObj : ScriptableObject
{
	[SerializeField]
	public EnemyKindParam param_;
}
