/*
 * ScriptableObject asset storing one DictionaryEffect value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataEffectObj : ScriptableObject
{
	public DictionaryEffect param_ = new DictionaryEffect();
}
