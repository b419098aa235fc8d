/*
 * Holds one skill's level-up bonuses, which MotionParamClass adds to or subtracts from the base
 * values in MotionAttackData. The scalar fields change wait, charge, defence, secondary, HP and
 * guard values. The arrays line up by index with the base skill power and condition lists.
 */
using UnityEngine;

/// <summary>
/// スキル強化のパラメータ
/// </summary>
[System.Serializable]
public class SkillLvupParameter
{
	[Header("[Skilllevel]")]
	public int level = 0;
	[Header("[ウェイトタイム]")]
	public int wait_time = 0;
	[Header("[チャージタイム]")]
	public int charge_time = 0;
	[Header("[友情スキル発動範囲]")]
	public int passive_range_power = 0;
	[Header("[友情スキル発生率]")]
	public int passive_rate = 0;
	[Header("[防御無視倍率]")]
	public int enemy_defence_correction = 0;
	[Header("[余波攻撃倍率]")]
	public int secondary_correction = 0;
	[Header("[HP変化量]")]
	public int hitpoint_change_num = 0;
	[Header("[ガード確率減少値]")]
	public int guard_rate = 0;
	/// <summary>
	/// Index i is added to skillparam[i] in UseSkillParam, so this must be at least as long as that
	/// list.
	/// </summary>
	[Header("[参照パラメータ威力]")]
	public int[] player_attack_correction = new int[3];
	/// <summary>
	/// condition_rate, condition_power and condition_turn are each indexed alongside conditionParam
	/// in UseCnditionParam, so each needs at least as many elements as that list.
	/// </summary>
	[Header("[状態変化成功率]")]
	public int[] condition_rate = new int[4];
	[Header("[状態変化効果量]")]
	public int[] condition_power = new int[4];
	[Header("[状態変化継続時間]")]
	public int[] condition_turn = new int[4];
	[Header("[オートスキル効果料]")]
	public int[] auto_skill_condition_power = new int[4];
	[Header("[オートスキル状態変化成功率]")]
	public int[] auto_skill_condition_rate = new int[4];
	[Header("[オートスキル状態変化時間]")]
	public int[] auto_skill_condition_turn = new int[4];

	public SkillLvupParameter() { }

	public SkillLvupParameter Clone()
	{
		// MemberwiseClone copies the int fields, but the copy shares every array with the
		// original, so changing an array element in either one changes both.
		var tmp = this.MemberwiseClone() as SkillLvupParameter;
		return tmp;
	}

}
