/*
 * ScriptableObject asset storing one DictionarySymbol value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataSymbolObj : ScriptableObject
{
	public DictionarySymbol param_ = new DictionarySymbol();
}
