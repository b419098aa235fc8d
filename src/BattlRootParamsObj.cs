/*
 * Holds one BattlRootParams instance in a ScriptableObject asset, created with the object.
 */
using UnityEngine;

[System.Serializable]
public class BattlRootParamsObj : ScriptableObject
{
	[SerializeField]
	public BattlRootParams param_ = new BattlRootParams();
}
