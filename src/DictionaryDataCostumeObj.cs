/*
 * ScriptableObject asset storing one DictionaryCostume value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataCostumeObj : ScriptableObject
{
	public DictionaryCostume param_ = new DictionaryCostume();
}
