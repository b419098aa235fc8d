/*
 * Holds one DamageNumberColor instance in a ScriptableObject asset, created with the object.
 */
using UnityEngine;

[System.Serializable]
public class DamageNumberColorObj : ScriptableObject
{
	[SerializeField]
	public DamageNumberColor param_ = new DamageNumberColor();
}
