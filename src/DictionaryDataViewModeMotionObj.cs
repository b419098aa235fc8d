/*
 * ScriptableObject asset storing one DictionaryViewModeMotion value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataViewModeMotionObj : ScriptableObject
{
	public DictionaryViewModeMotion param_ = new DictionaryViewModeMotion();
}
