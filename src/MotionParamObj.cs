/*
 * Holds a MotionParam reference in a ScriptableObject asset for Unity to serialize.
 */
using UnityEngine;
using BattleParam;

[System.Serializable]
public class MotionParamObj : ScriptableObject
{
	[SerializeField]
	public MotionParam param_;

}
