/*
 * Holds one CharacterEffectParams instance in a ScriptableObject asset, created with the object.
 */
using UnityEngine;
using BattleParam;

[System.Serializable]
public class CharacterEffectParamsObj : ScriptableObject
{
	[SerializeField]
	public CharacterEffectParams param_ = new CharacterEffectParams();
}
