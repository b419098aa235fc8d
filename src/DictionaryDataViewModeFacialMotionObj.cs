/*
 * ScriptableObject asset storing one DictionaryViewModeFacialMotion value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataViewModeFacialMotionObj : ScriptableObject
{
	public DictionaryViewModeFacialMotion param_ = new DictionaryViewModeFacialMotion();
}
