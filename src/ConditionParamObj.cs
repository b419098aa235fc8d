/*
 * A ScriptableObject asset holding an AiConfig and a list of ConditionParam entries; the list is
 * tagged ConditionKindListElement with m_conditionKind.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleParam;

public class ConditionParamObj : ScriptableObject
{
	public AiConfig ai_config_ = new AiConfig();
	[ConditionKindListElement("m_conditionKind")]
	public List<ConditionParam> condition_param_list_ = new List<ConditionParam>();


}
