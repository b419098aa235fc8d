/*
 * ScriptableObject asset storing one DictionaryChainBonusPackage value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataChainBonusPackageObj : ScriptableObject
{
	[SerializeField]
	public DictionaryChainBonusPackage param_ = new DictionaryChainBonusPackage();
}
