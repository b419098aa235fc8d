/*
 * ScriptableObject asset storing one DictionaryWeapon value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataWeaponObj : ScriptableObject
{
	public DictionaryWeapon param_ = new DictionaryWeapon();
}
