/*
 * ScriptableObject asset storing one DictionaryArenaRank value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataArenaRankObj : ScriptableObject
{
	public DictionaryArenaRank param_ = new DictionaryArenaRank();
}
