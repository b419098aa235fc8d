/*
 * A ScriptableObject asset, created from the ScriptableObject menu, that holds one
 * BattleAnimatorParam instance.
 */
using UnityEngine;
using BattleParam;

[CreateAssetMenu(fileName = "BattleAnimatorParamObj", menuName = "ScriptableObject/BattleAnimatorParamObj", order = 0)]
public class BattleAnimatorParamObj : ScriptableObject
{
	[SerializeField]
	public BattleAnimatorParam param_ = new BattleAnimatorParam();

}
