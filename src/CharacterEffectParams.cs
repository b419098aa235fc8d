using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 書き文字エフェクト: the effect shown on a hit of each DamageKind
/// </summary>
public class CharacterEffectParams : ScriptableObject
{
	/// <summary>
	/// 種別ごとのエフェクト
	/// </summary>
	[System.Serializable]
	public class KindEffect
	{
		public DamageKind	kind;		//!< 種別
		public GameObject	effect;		//!< エフェクト
	}

	public List<KindEffect> effect_list = new List<KindEffect>();	//!< エフェクト一覧

	/// <summary>
	/// The effect of the first entry that shares a flag with kind, or null.
	/// </summary>
	public Transform GetCharacterEffect(DamageKind kind)
	{
		foreach (KindEffect data in effect_list)
		{
			if ((data.kind & kind) != 0 && data.effect != null)
			{
				return data.effect.transform;
			}
		}
		return null;
	}
}
