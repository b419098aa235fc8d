/*
 * ScriptableObject asset storing one DictionaryHeadparts value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataHeadpartsObj : ScriptableObject
{
	public DictionaryHeadparts param_ = new DictionaryHeadparts();
}
