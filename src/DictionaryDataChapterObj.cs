/*
 * ScriptableObject asset storing one DictionaryChapterData value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataChapterObj : ScriptableObject
{
	public DictionaryChapterData param_ = new DictionaryChapterData();
}
