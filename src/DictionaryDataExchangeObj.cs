/*
 * ScriptableObject asset storing one DictionaryExchange value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataExchangeObj : ScriptableObject
{
	public DictionaryExchange param_ = new DictionaryExchange();
}
