/*
 * ScriptableObject asset storing one DictionaryEnemySet value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataEnemySetObj : ScriptableObject
{
	public DictionaryEnemySet param_ = new DictionaryEnemySet();
}
