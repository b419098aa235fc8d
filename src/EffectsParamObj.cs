/*
 * Holds an EffectsParam reference in a ScriptableObject asset for Unity to serialize.
 */
using UnityEngine;
using BattleParam;

[System.Serializable]
public class EffectsParamObj : ScriptableObject
{
	[SerializeField]
	public EffectsParam param_;
}
