/*
 * Holds an AttackParamBase reference in a ScriptableObject asset for Unity to serialize.
 */
using UnityEngine;

[System.Serializable]
public class AttackParamBaseObj : ScriptableObject
{
	[SerializeField]
	public AttackParamBase param_;
}
