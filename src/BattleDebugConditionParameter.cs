/*
 * Serializable asset that holds a list of debug conditions; each entry pairs a ConditionKind with
 * a turn count and a power value, both defaulting to zero.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// デバッグ条件リストパラメータ
/// </summary>
public class BattleDebugConditionParameter : ScriptableObject {
	[ConditionKindListElement("condition_kind_")]
	public List<DebugConditionParam> condition_list_ = new List<DebugConditionParam>();

	/// <summary>
	/// デバッグ条件
	/// </summary>
	[System.Serializable]
	public class DebugConditionParam
	{
		public ConditionKind condition_kind_;
		public int buff_turn_ = 0;
		public int condition_power_ = 0;
	}
}
