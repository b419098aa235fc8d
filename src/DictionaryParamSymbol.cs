/*
 * Serializable holder for symbol entries, stored in a single list field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シンボルデータ
/// </summary>
[Serializable]
public class DictionaryParamSymbol
{
	[SerializeField]
	public List<DictionarySymbol> list_ = new List<DictionarySymbol>();
}
