/*
 * ScriptableObject asset storing one DictionarySkillGrowth value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryDataSkillGrowthObj : ScriptableObject
{
	public DictionarySkillGrowth param_ = new DictionarySkillGrowth();
}
