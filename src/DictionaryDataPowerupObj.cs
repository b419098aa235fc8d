/*
 * ScriptableObject asset storing one DictionaryPowerup value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataPowerupObj : ScriptableObject
{
	public DictionaryPowerup param_ = new DictionaryPowerup();
}
