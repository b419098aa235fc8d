/*
 * ScriptableObject asset storing one DictionaryAccessory value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataAccessoryObj : ScriptableObject
{
	public DictionaryAccessory param_ = new DictionaryAccessory();
}
