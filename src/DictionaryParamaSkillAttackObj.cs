/*
 * ScriptableObject asset storing one MotionAttackData value in its param_ field.
 */
using UnityEngine;
using System;

[Serializable]
public class DictionaryParamaSkillAttackObj : ScriptableObject
{
	public MotionAttackData param_ = new MotionAttackData();
}
