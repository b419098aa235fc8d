/*
 * ScriptableObject asset storing one DictionaryIntimacyRank value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataIntimacyRankObj : ScriptableObject
{
	public DictionaryIntimacyRank param_ = new DictionaryIntimacyRank();
}
