/*
 * ScriptableObject asset storing one DictionaryChainBonus value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataChainBonusObj : ScriptableObject
{
	[SerializeField]
	public DictionaryChainBonus param_ = new DictionaryChainBonus();
}
