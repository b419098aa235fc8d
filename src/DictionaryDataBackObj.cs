/*
 * ScriptableObject asset storing one DictionaryBack value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataBackObj : ScriptableObject
{
	[SerializeField]
	public DictionaryBack param_ = new DictionaryBack();
}
