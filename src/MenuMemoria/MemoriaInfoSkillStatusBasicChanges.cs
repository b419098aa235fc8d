/*
 * Skill panel variant that previews a level change. Besides the base labels, it shows the current
 * level, the next-level label and an arrow, and it falls back to the single level label when there
 * is nothing to raise.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInfoSkillStatusBasicChanges : MemoriaInfoSkillStatusBasic
	{
		[SerializeField] private LocalizeUILabel  current_skill_level_localizer_;
		[SerializeField] private ExternalizedUILabel next_skill_level_label_;
		[SerializeField] private ExternalizedUILabel arrow_label_;

		private List<GameObject> actives_level_is_not_max;
	    private List<GameObject> actives_level_is_max;

	    protected override void Awake()
	    {
	        base.Awake();
	        actives_level_is_not_max = new List<GameObject>()
	                                   {
	                                       current_skill_level_localizer_.gameObject, next_skill_level_label_.gameObject, arrow_label_.gameObject,
	                                   };

	        actives_level_is_max = new List<GameObject>()
	                               {
	                                   skill_level_localizer_.gameObject,
	                               };
	    }
		protected override void UpdateUI( SkillStatus skill_stat )
		{
			base.UpdateUI( skill_stat );
			current_skill_level_localizer_.InsertText = new[] { skill_stat.skill_level.ToString() };

			// A skill counts as max at level 5 or while it is locked. For example, an unlocked
			// skill at level 3 shows the current level, the arrow and the next level, while level
			// 5 shows only skill_level_localizer_.
			var level_is_max = skill_stat.skill_level == 5 || !skill_stat.is_unlocked;
            
			actives_level_is_max.ForEach(go => go.SetActive(level_is_max));
			actives_level_is_not_max.ForEach( go => go.SetActive( !level_is_max ) );
		}
	}
}
