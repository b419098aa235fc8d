/*
 * Serializable holder for a list of DictionaryBack entries, starting empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryParamBack
{
	[SerializeField]
    public List<DictionaryBack>list_=new List<DictionaryBack>();
}
