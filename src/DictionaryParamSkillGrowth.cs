/*
 * Serializable holder for the skill growth entries, kept in one list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スキル 成長状態
/// </summary>
[Serializable]
public class DictionaryParamSkillGrowth
{
	[SerializeField]
	public List<DictionarySkillGrowth> list_ = new List<DictionarySkillGrowth>();
}
