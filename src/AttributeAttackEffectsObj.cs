/*
 * Holds one AttributeAttackEffects instance in a ScriptableObject asset, created with the object.
 */
using UnityEngine;

/// <summary>
/// 属性ごとの攻撃エフェクト保存
/// </summary>
[System.Serializable]
public class AttributeAttackEffectsObj : ScriptableObject
{
	[SerializeField]
	public AttributeAttackEffects param_ = new AttributeAttackEffects();
}
