/*
 * Skill panel for a result screen. It shows the before and after levels with an arrow when the
 * skill rose, and otherwise only the single level label.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInfoSkillStatusResult : MemoriaInfoSkillStatusBasic
	{
		[SerializeField] private ExternalizedUILabel after_level_label_;
		[SerializeField] private LocalizeUILabel before_level_localizer_;
		[SerializeField] private ExternalizedUILabel arrow_label_;

		private List<GameObject> actives_on_level_up_;
		private List<GameObject> actives_on_level_keeped_;

		private int raised_level_;

		protected override void Awake()
		{
			base.Awake();
			actives_on_level_keeped_ = new List<GameObject>()
											 {
												 skill_level_localizer_.gameObject,
											 };
			actives_on_level_up_ = new List<GameObject>()
										 {
											 after_level_label_.gameObject,
											 before_level_localizer_.gameObject,
											 arrow_label_.gameObject,
										 };
		}
		
		/// <summary>
		/// Stores the raise first because UpdateUI reads it. Calling the inherited SetData alone
		/// keeps the last stored value.
		/// </summary>
		public void SetData( UserEquipParam equip, int raised_level )
		{
			raised_level_ = raised_level;
			SetData( equip );
		}

		protected override void UpdateUI( SkillStatus skill_stat )
		{
			after_level_label_.text      = skill_stat.skill_level.ToString();
			// The before level is derived: level 4 raised by 2 shows 2 before and 4 after. With a
			// raise of 0, only the kept-level label is active.
			before_level_localizer_.InsertText = new[] { ( skill_stat.skill_level - raised_level_ ).ToString() };

			base.UpdateUI( skill_stat );
			
			actives_on_level_up_.ForEach( go => go.SetActive( raised_level_ > 0 ) );
			actives_on_level_keeped_.ForEach( go => go.SetActive( raised_level_ <= 0 ) );
		}
	}
}
