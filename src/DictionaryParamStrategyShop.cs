/*
 * Serializable holder for the strategy shop entry list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DictionaryParamStrategyShop
{
	[SerializeField]
	public List<DictionaryStrategyShop> list_ = new List<DictionaryStrategyShop>();
}
