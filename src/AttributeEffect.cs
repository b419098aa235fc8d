using UnityEngine;

/// <summary>
/// 属性ヒットエフェクト: one prefab for each attribute advantage
/// </summary>
[System.Serializable]
public class AttributeEffect
{
	public BillboardEffect GoodEffect;		//!< 有利
	public BillboardEffect NormalEffect;	//!< 等倍
	public BillboardEffect BadEffect;		//!< 不利
}
