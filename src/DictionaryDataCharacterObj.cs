/*
 * ScriptableObject asset storing one DictionaryCharacter value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataCharacterObj : ScriptableObject
{
	public DictionaryCharacter param_ = new DictionaryCharacter();
}
