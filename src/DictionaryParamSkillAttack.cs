/*
 * Serializable holder for skill attack motion data, kept in list_.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スキル演出 辞書
/// </summary>
[Serializable]
public class DictionaryParamSkillAttack
{
	[SerializeField]
    public List<MotionAttackData> list_ = new List<MotionAttackData>();
}
