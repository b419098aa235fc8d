/*
 * Shows the result after a rack raise: the new rack and, for each skill, how many levels it
 * gained. Awake collects the nested MemoriaInfoSkillStatusResult children and numbers them by
 * position. SetData takes the after state first, then the before state. Update treats in_ and out_
 * as one-shot triggers: each is reset to false before FadeIn or FadeOut is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoRaiseRackResult : MemoriaInfoBase
    {
        [SerializeField]
        private LocalizeUILabel rack_localizer_;
        private List<MemoriaInfoSkillStatusResult> result_components_ = new List<MemoriaInfoSkillStatusResult>();
        public bool in_;
        public bool out_;

        private void Update()
        {
            if (in_)
            {
                in_ = false;
                FadeIn();
            }
            if (out_)
            {
                out_ = false;
                FadeOut();
            }
        }

        public void FadeIn()
        {
        }

        public void FadeOut()
        {
        }

        protected override void Awake()
        {
            base.Awake();

            // Every nested instance is assumed to be a MemoriaInfoSkillStatusResult; each one's
            // index matches its skill position.
            for (int i = 0; i < nested_instance_list_.Count; ++i)
            {
                var skill = nested_instance_list_[i] as MemoriaInfoSkillStatusResult;
                result_components_.Add(skill);
                skill.skill_index_ = i;
            }
        }

        public void SetData(UserEquipParam after, UserEquipParam before)
        {
            var before_list = new EquipSkillList(before);
            var before_skills = before_list.all_skills;

            var after_list = new EquipSkillList(after);
            var after_skills = after_list.all_skills;

            // The loop is bounded by the before skill count, so the after skill list and
            // result_components_ must be at least that long. Each result gets the after equip and
            // the level gain: a skill going from level 2 to 3 gets 1.
            for (int i = 0; i < before_skills.Count; ++i)
            {
                result_components_[i].SetData(after, after_skills[i].skill_level - before_skills[i].skill_level);
            }

            rack_localizer_.InsertText = new string[] { after.rack.ToString() };
        }
    }
}
