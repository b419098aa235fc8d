/*
 * A ScriptableObject asset, created from the ScriptableObject menu, that holds a
 * PassiveActionSkillMotionParam reference set by serialization.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PassiveActionSkillMotionParamObj", menuName = "ScriptableObject/PassiveActionSkillMotionParamObj", order = 0)]
public class PassiveActionSkillMotionParamObj : ScriptableObject
{
	[SerializeField]
	public PassiveActionSkillMotionParam param_;
}
