/*
 * Serializable holder for a list of DictionaryCostume entries, starting empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryParamCostume
{
	[SerializeField]
    public List<DictionaryCostume>list_=new List<DictionaryCostume>();
}
