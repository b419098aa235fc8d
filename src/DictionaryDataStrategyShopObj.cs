/*
 * ScriptableObject asset storing one DictionaryStrategyShop value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataStrategyShopObj : ScriptableObject
{
	public DictionaryStrategyShop param_ = new DictionaryStrategyShop();
}
