/*
 * Serializable holder for a list of DictionaryCharacter entries, starting empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryParamCharacter
{
	[SerializeField]
    public List<DictionaryCharacter>list_=new List<DictionaryCharacter>();
}
