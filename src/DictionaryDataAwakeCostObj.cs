/*
 * ScriptableObject asset storing one DictionaryAwakeCost value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataAwakeCostObj : ScriptableObject
{
	public DictionaryAwakeCost param_ = new DictionaryAwakeCost();
}
