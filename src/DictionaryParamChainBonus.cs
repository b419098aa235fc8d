/*
 * Serializable holder for a list of DictionaryChainBonus entries, starting empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryParamChainBonus
{
	[SerializeField]
    public List<DictionaryChainBonus>list_=new List<DictionaryChainBonus>();
}
