/*
 * ScriptableObject asset storing one WebClient.Struct.DicSummon value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataSummonObj : ScriptableObject
{
	public WebClient.Struct.DicSummon param_ = new WebClient.Struct.DicSummon();
}
