/*
 * Shows the skill at skill_index_ of an equipment: its name, its wait time, and either its skill
 * level or, while it is locked, the rarity that unlocks it. When the skill is locked, the
 * configured widgets and the icon are greyed. A dummy skill hides the configured objects and
 * leaves the labels as they were.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInfoSkillStatusBasic : MemoriaInfoBase
	{
		[SerializeField] protected List<UIWidget> modify_widgets_on_skill_is_locked_;
		[SerializeField] protected Color color_of_locked_ = Color.gray;
		[SerializeField] protected string skill_level_text_key_;
		[SerializeField] protected string earn_rarity_text_key_;
		[SerializeField] protected ExternalizedUILabel skill_name_label_;
		[SerializeField] protected LocalizeUILabel skill_level_localizer_;
		[SerializeField] protected LocalizeUILabel wait_time_localizer_;
		public int skill_index_;
		
		[SerializeField] private List<GameObject> inacitive_objs_no_skill_data_;

		protected override void Awake()
		{
			base.Awake();

			// Needs at least one icon parent in the base class. Opening the icon's detail releases
			// the model, and closing it restores the model.
			var comicon = common_icon_instances_[0];
			comicon.open_detail_call_back_ = ReleaseModel;
			comicon.close_detail_call_back_ = LoadModel;
		}

		protected override void UpdateUI( UserEquipParam equip )
		{
			model_equip = equip;
			var skill_list = new EquipSkillList( equip );
			var status     = skill_list.all_skills[skill_index_];
			// A dummy id marks an empty slot. The configured objects are shown only for a real
			// skill.
			var is_valid   = status.skill_master_id != status.DUMMY_SKILL_ID;

			foreach ( var go in inacitive_objs_no_skill_data_ )
			{
				go.SetActive( is_valid );
			}

			if ( !is_valid )
			{
				return;
			}

			UpdateUI( status );
		}

		/// <summary>
		/// Subclasses override this overload to add level-change labels around the shared fill.
		/// </summary>
		protected virtual void UpdateUI( SkillStatus skill_stat )
		{
			skill_name_label_.text = skill_stat.skill_name;
			
			if ( wait_time_localizer_ != null )
			{
				wait_time_localizer_.InsertText = new[] { skill_stat.grown_wait_time.ToString() };
			}

			if ( skill_stat.is_unlocked )
			{
				skill_level_localizer_.Key             = skill_level_text_key_;
				skill_level_localizer_.InsertText = new[] { skill_stat.skill_level.ToString() };
			}
			else
			{
				skill_level_localizer_.Key             = earn_rarity_text_key_;
				skill_level_localizer_.InsertText = new[] { skill_stat.unlock_rarity.ToString() };
			}

			common_icon_instances_[0].SetIcon( skill_stat );
			var color = skill_stat.is_unlocked ? Color.white : color_of_locked_;

			foreach ( var w in modify_widgets_on_skill_is_locked_ )
			{
				w.color = color;
			}

			common_icon_instances_[0].SetColor( color, false );
		}
	}
}
