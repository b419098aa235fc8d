/*
 * ScriptableObject asset storing one DictionaryAbility value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataAbilityObj : ScriptableObject
{
	[SerializeField]
	public DictionaryAbility param_ = new DictionaryAbility();
}
