/*
 * Serializable holder for the rarity level entry list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DictionaryParamRarityLevel
{
	[SerializeField]
	public List<DictionaryRarityLevel> list_ = new List<DictionaryRarityLevel>();
}
