/*
 * ScriptableObject asset storing one DictionaryMemoriaDismantle value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataMemoriaDismantleObj : ScriptableObject
{
	public DictionaryMemoriaDismantle param_ = new DictionaryMemoriaDismantle();
}
