/*
 * ScriptableObject asset storing one DictionaryUserRank value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataUserRankObj : ScriptableObject
{
	public DictionaryUserRank param_ = new DictionaryUserRank();
}
