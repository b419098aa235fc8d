/*
 * A ScriptableObject asset, created from the ScriptableObject menu, that holds a
 * BattleBackGroundParam reference set by serialization.
 */
using UnityEngine;
using BattleParam;

[CreateAssetMenu(fileName = "BattleBackGroundParamObj", menuName = "ScriptableObject/BattleBackGroundParamObj", order = 0)]
public class BattleBackGroundParamObj : ScriptableObject
{
	[SerializeField]
	public BattleBackGroundParam param_;
}
