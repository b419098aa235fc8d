/*
 * ScriptableObject asset storing one DictionaryCostumeset value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataCostumesetObj : ScriptableObject
{
	public DictionaryCostumeset param_ = new DictionaryCostumeset();
}
