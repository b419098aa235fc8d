/*
 * ScriptableObject asset storing one BattleParam CharacterParam value in its param_ field.
 */
using UnityEngine;
using System;
using BattleParam;

[Serializable]
public class DictionaryDataEnemyParamObj : ScriptableObject
{
	public CharacterParam param_ = new CharacterParam();
}
