using UnityEngine;

/// <summary>
/// スキルの詳細. A popup with a skill's name and its text at its level.
/// </summary>
public class SkillDetailWindow : PopupBase
{
	[SerializeField]
	UILabel		name_label_;		//!< 名前
	[SerializeField]
	UILabel		flavor_label_;		//!< 説明

	public void Open( SkillStatus in_skill )
	{
		name_label_.text	= in_skill.skill_master_id.GetName();
		flavor_label_.text	= Seven.GetSkillFlavor( in_skill.skill_master_id, in_skill.skill_level );
		Open();
	}
}
