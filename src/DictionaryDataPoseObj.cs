/*
 * ScriptableObject asset storing one DictionaryPose value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataPoseObj : ScriptableObject
{
	public DictionaryPose param_ = new DictionaryPose();
}
