/*
 * Serializable holder for a list of DictionaryChainBonusPackage entries, starting empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryParamChainBonusPackage
{
	[SerializeField]
    public List<DictionaryChainBonusPackage>list_=new List<DictionaryChainBonusPackage>();
}
