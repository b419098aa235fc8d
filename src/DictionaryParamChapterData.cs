/*
 * Serializable holder for a list of DictionaryChapterData entries, starting empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryParamChapterData
{
	[SerializeField]
    public List<DictionaryChapterData>list_=new List<DictionaryChapterData>();
}
