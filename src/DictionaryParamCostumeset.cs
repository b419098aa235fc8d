/*
 * Serializable holder for a list of DictionaryCostumeset entries, starting empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryParamCostumeset
{
	[SerializeField]
    public List<DictionaryCostumeset>list_=new List<DictionaryCostumeset>();
}
