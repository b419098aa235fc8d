/*
 * Serializable holder for symbol cost entries, stored in one list field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シンボルコストデータ
/// </summary>
[Serializable]
public class DictionaryParamSymbolCost
{
	[SerializeField]
	public List<DictionarySymbolCost> list_ = new List<DictionarySymbolCost>();
}
