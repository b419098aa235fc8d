/*
 * ScriptableObject asset storing one DictionarySymbolCost value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataSymbolCostObj : ScriptableObject
{
	public DictionarySymbolCost param_ = new DictionarySymbolCost();
}
