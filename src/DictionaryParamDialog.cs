/*
 * Serializable list of DictionaryDialog entries that DictionaryDataDialog fills and copies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryParamDialog
{
	[SerializeField]
	public List<DictionaryDialog>list_=new List<DictionaryDialog>();
}
