using UnityEngine;

/// <summary>
/// 属性ごとの攻撃エフェクト
/// </summary>
public class AttributeAttackEffects : ScriptableObject
{
	public float			delay_time		= 0.0f;		//!< エフェクトまでの待ち時間
	public AttributeEffect	HitEffects;					//!< 共通のヒットエフェクト
	public AttributeEffect	FireEffects;				//!< 火
	public AttributeEffect	WaterEffects;				//!< 水
	public AttributeEffect	WindEffects;				//!< 風
	public AttributeEffect	ShineEffects;				//!< 光
	public AttributeEffect	DarkEffects;				//!< 闇

	/// <summary>
	/// Gives every attribute an effect set, so a lookup never meets a missing one.
	/// </summary>
	public void Initialize()
	{
		if (HitEffects == null) HitEffects = new AttributeEffect();
		if (FireEffects == null) FireEffects = new AttributeEffect();
		if (WaterEffects == null) WaterEffects = new AttributeEffect();
		if (WindEffects == null) WindEffects = new AttributeEffect();
		if (ShineEffects == null) ShineEffects = new AttributeEffect();
		if (DarkEffects == null) DarkEffects = new AttributeEffect();
	}
}
