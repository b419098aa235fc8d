/*
 * ScriptableObject asset storing one DictionaryMagicNumber value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataMagicNumberObj : ScriptableObject
{
	[SerializeField]
	public DictionaryMagicNumber param_ = new DictionaryMagicNumber();
}
