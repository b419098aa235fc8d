/*
 * Holds a KindParamBase reference in a ScriptableObject asset for Unity to serialize.
 */
using UnityEngine;

/// <summary>
/// スクリプタブルオブジェクト
/// </summary>
[System.Serializable]
public class KindParamBaseObj : ScriptableObject
{
	[SerializeField]
	public KindParamBase param_;
}
