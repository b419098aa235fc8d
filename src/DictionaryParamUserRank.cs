/*
 * Serializable holder for user rank entries, stored in one list field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユーザーランク辞書
/// </summary>
[Serializable]
public class DictionaryParamUserRank
{
	[SerializeField]
	public List<DictionaryUserRank> list_ = new List<DictionaryUserRank>();
}
