/*
 * ScriptableObject asset storing one DictionaryRarityLevel value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataRarityLevelObj : ScriptableObject
{
	public DictionaryRarityLevel param_ = new DictionaryRarityLevel();
}
