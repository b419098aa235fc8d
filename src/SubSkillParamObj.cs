/*
 * Holds a SubSkillParam reference in a ScriptableObject asset for Unity to serialize.
 */
using UnityEngine;
using BattleParam;

[System.Serializable]
public class SubSkillParamObj : ScriptableObject
{
	[SerializeField]
	public SubSkillParam param_;
}
