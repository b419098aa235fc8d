namespace BattleParam
{
	/// <summary>
	/// スキル威力パラメータ: which value of which character a skill's power is scaled by, and by how much
	/// </summary>
	[System.Serializable]
	public class SkillPowerParameterBase
	{
		public COMMAND_SKILL_PARAMETER			player_attack_kind_;			//!< 参照パラメータ
		public COMMAND_SKILL_PARAMETER_TARGET	target_;						//!< 参照するキャラ
		public int								player_attack_correction_;		//!< 威力(%)

		public SkillPowerParameterBase Clone() {
			return (SkillPowerParameterBase)this.MemberwiseClone();
		}
	}
}
