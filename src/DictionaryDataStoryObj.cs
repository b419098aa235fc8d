/*
 * ScriptableObject asset storing one DictionaryStoryData value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataStoryObj : ScriptableObject
{
	public DictionaryStoryData param_ = new DictionaryStoryData();
}
