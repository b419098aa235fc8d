using UnityEngine;

/// <summary>
/// バフ名テキストの色
/// </summary>
[System.Serializable]
public class BuffNameTextColor
{
	/// <summary>
	/// All default to white, so any color not set in data shows as white.
	/// </summary>
	public Color AttackColor		= Color.white;	//!< バフ
	public Color BuffAddMissColor	= Color.white;	//!< デバフ、付与失敗
	public Color BuffRemoveColor	= Color.white;	//!< 解除
	public Color HealingColor		= Color.white;	//!< 回復
}
