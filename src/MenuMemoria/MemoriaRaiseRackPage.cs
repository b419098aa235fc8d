/*
 * Rack-raising page. Awake sorts the nested instances into level, rack and cost parts. OnSpawned
 * takes an execute button from the spawn helper and OnDespawned hands it back, and both clear the
 * execute callback. SetData fills the cost part from the material (or defaults) and sets the rack
 * preview. It enables the execute button when a usable material is given or a material is marked
 * selected, unless the target is full: rack 10 or more with no unlocked skill below level 5.
 * UpdateUI shows the level part instead of the rack part once the rack is exactly 10.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaRaiseRackPage : MemoriaInfoBase
    {
        [SerializeField]
        ButtonReferer execute_button_prefab_;
        [SerializeField]
        string execute_button_text_key_;
        [SerializeField]
        Transform button_parent_;

        ButtonReferer execute_button_instance_;

        MemoriaInfoLevel level_instance_;
        MemoriaInfoRack rack_instance_;
        MemoriaInfoRaiseRackCost cost_instance_;

        public Action<bool> execute_button_callback { get; set; }

        protected override void Awake()
        {
            base.Awake();

            foreach (var instance in nested_instance_list_)
            {
                if (instance is MemoriaInfoLevel) level_instance_ = instance as MemoriaInfoLevel;
                else if (instance is MemoriaInfoRack) rack_instance_ = instance as MemoriaInfoRack;
                else if (instance as MemoriaInfoRaiseRackCost) cost_instance_ = instance as MemoriaInfoRaiseRackCost;
            }
        }

        /// <summary>
        /// Reads and writes the cost part directly, so Awake must already have found
        /// cost_instance_.
        /// </summary>
        public Action<bool> cost_select_button_callback
        {
            get { return cost_instance_.button_callback; }
            set { cost_instance_.button_callback = value; }
        }

        public void SetData(UserEquipParam target, UserEquipParam material, bool material_selected, bool has_any_material)
        {
            SetData(target);

            int cost_id = 0;
            // With no material object but the selected flag set, a fixed id is shown; with
            // neither, the id stays 0.
            if (material != null) cost_id = material.id;
            else if( material_selected == true) cost_id = 70400001;

            int cost_level = material == null ? 0 : material.level;
            // Defaults when there is no material: level 0 and rack 1.
            int cost_rack = material == null ? 1 : material.rack;
            cost_instance_.SetData(cost_id, cost_level, cost_rack);

            cost_instance_.button_function_state = has_any_material;

            rack_instance_.SetData(target, material);

            bool is_rack_full = target.rack >= 10;
            // Rack 10 alone does not make the target full. For example, rack 10 with an unlocked
            // skill at level 4 still leaves the button available.
            if(is_rack_full)
            {
                var skill_list = new EquipSkillList(target);
                var skills = skill_list.all_skills_but_dummy;

                var unlock_skill_exists = skills.Where(skill => skill.is_unlocked).Any(skill => skill.skill_level < 5);
                is_rack_full = !unlock_skill_exists;
            }

            // Reassigned on each SetData; the button itself exists only between OnSpawned and
            // OnDespawned.
            execute_button_instance_.callback = OnExecuteButtonPushed;

            bool material_valid = material != null && material.can_be_material;
            // The selected flag enables the button even when the given material reports
            // can_be_material false.
            bool button_enable = material_valid ? true : material_selected;

            execute_button_instance_.button_obj.function_state = is_rack_full ? false : button_enable;
        }

        protected override void UpdateUI(UserEquipParam equip)
        {
            bool is_rack_max = equip.rack == 10;

            level_instance_.gameObject.SetActive(is_rack_max);
            rack_instance_.gameObject.SetActive(!is_rack_max);
        }

        void OnExecuteButtonPushed(bool function_state)
        {
            execute_button_callback(function_state);
        }

        void OnSpawned()
        {
            execute_button_callback = null;
            // A new button comes from the spawn helper on each spawn. execute_button_instance_ is
            // null before OnSpawned and after OnDespawned, so SetData must be called between them.
            execute_button_instance_ = SpawnHelper(execute_button_prefab_.transform, button_parent_).GetComponent<ButtonReferer>();
            execute_button_instance_.localizer.Key = execute_button_text_key_;
        }

        void OnDespawned()
        {
            execute_button_callback = null;
            // Hands the button back with this page's parent transform, then drops the reference.
            DespawnHelper(execute_button_instance_.transform, transform.parent);
            execute_button_instance_ = null;
        }
    }
}
