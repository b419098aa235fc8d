/*
 * Shows one material slot of an awakening cost. When awake_cost_index is inside the target's
 * material list, SetData shows that requirement's icon and required rack. The slot button is on if
 * the user owns any equip of the required master id. The icon turns gray unless some owned copy
 * other than the target meets the rack. Outside the list, the slot is hidden and zeroed. SetData
 * then sets is_material_set and is_material_can_be_use. The second flag is refreshed again when
 * the detail window for a chosen material starts closing, and the owner is told through
 * on_materials_detail_window_closing_.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebClient.Struct;

namespace MenuMemoria
{
    public class MemoriaInfoAwakeCost : MemoriaInfoBase
    {
        [SerializeField]
        LocalizerTextkeyPair material_level_;
        [SerializeField]
        LocalizerTextkeyPair material_rack_;
        [SerializeField]
        LocalizerTextkeyPair required_material_rack_;
        [SerializeField]
        MenuDetailWindowGenerator detail_window_generator_;

        [SerializeField]
        Common.UI.ButtonObj button_;
        [SerializeField]
        ButtonState state_on_material_required_;
        [SerializeField]
        List<GameObject> inactive_on_empty_data_;

        public Action<bool, int, int, int> on_cost_button_tapped_;
        public Action on_materials_detail_window_closing_;

        public bool is_material_set { get; private set; }
        public bool is_material_can_be_use { get; private set; }

        /// <summary>
        /// The owner sets this before SetData; it picks which entry of the cost's material list
        /// this slot shows.
        /// </summary>
        public int awake_cost_index { get; set; }
        private int required_rack_;
        private int required_equip_master_;

        protected override void Awake()
        {
            base.Awake();
            common_icon_instances_[0].SetBoxCollider(false);
        }

        protected void Start()
        {
            // Hooked up in Start so that the detail window reports its closing through
            // OnDetailStartClosing.
            detail_window_generator_.on_start_closing = OnDetailStartClosing;
        }

        public void SetData(UserEquipParam target, UserEquipParam material)
        {
            DictionaryAwakeCost cost;
            dict_system.TryGetAwakeDictionary(target.id, out cost);
            DicAwakeCost cost_item = cost.cost_item;

            if (awake_cost_index < cost_item.material_datas.Count)
            {
                foreach (var inactive in inactive_on_empty_data_) inactive.SetActive(true);

                var material_data = cost_item.material_datas[awake_cost_index];
                common_icon_instances_[0].SetIcon(material_data.master_id);
                // With a chosen material the detail window shows that exact equip; without one it
                // shows the required master id. The other field is cleared, so only one source is
                // ever set.
                if (material != null)
                {
                    detail_window_generator_.master_id = 0;
                    detail_window_generator_.equip_data = material;
                }
                else
                {
                    detail_window_generator_.equip_data = null;
                    detail_window_generator_.master_id = material_data.master_id;
                }

                required_equip_master_ = material_data.master_id;
                required_rack_ = material_data.ruck;

                required_material_rack_.SetData(material_data.ruck);

                button_.state = state_on_material_required_;

                var kind = Seven.GetDictionaryKind_Enum(required_equip_master_);
                // Costume ids are looked up in the costume list; every other kind is looked up in
                // the weapon list.
                var user_list = kind == GameDefine.TYPE.ITEM_TYPE_COSTUME ? user_param.costume_list : user_param.weapon_list;

                var target_list = user_list.Where(eq => eq.id == required_equip_master_).ToList();

                button_.function_state = target_list.Any();
                // Example: required rack 3, with owned copies at rack 2 and rack 4, where the
                // rack-4 copy is the target itself. This gives enough = false and a gray icon,
                // while the button stays on because target_list is not empty.
                var enough = target_list.Where(eq => eq.rack >= required_rack_).Any(eq => !(eq.instance_id == target.instance_id));

                common_icon_instances_[0].SetColor(enough ? Color.white : Color.gray);

                // Only logs a mismatch between the chosen material and the requirement; the slot
                // is still filled.
                if (material != null && material_data.master_id != material.id)
                {
                    Debug.LogError("Invalid material selected.. equip's master_id is different from requirement", this);
                }
            }
            else
            {
                foreach (var inactive in inactive_on_empty_data_) inactive.SetActive(false);

                common_icon_instances_[0].SetIcon(0);

                required_rack_ = 0;
                required_equip_master_ = 0;
                required_material_rack_.SetData(0);
                button_.state = ButtonState.Off;
            }

            if (material != null)
            {
                material_level_.SetData(material.level);
                material_rack_.SetData(material.rack);
            }
            else
            {
                material_level_.SetData(0);
                material_rack_.SetData(0);
            }

            // An empty slot (required master 0) counts as set and usable, so it never blocks the
            // page. With a requirement, "set" means a material was passed. "Usable" means either
            // no material was passed or the passed one reports can_be_material.
            is_material_set = required_equip_master_ == 0 || material != null;
            is_material_can_be_use = required_equip_master_ == 0 || material == null || material.can_be_material;
        }

        void OnPush(bool function_state)
        {
            // Passes the slot index, required master id and required rack, so the owner knows
            // which requirement the tap belongs to.
            on_cost_button_tapped_(function_state, awake_cost_index, required_equip_master_, required_rack_);
        }

        private void OnDetailStartClosing()
        {
            // Only a window showing a chosen equip refreshes usability; a window opened from a
            // bare master id leaves the flag unchanged.
            if(detail_window_generator_.equip_data != null)
            {
                is_material_can_be_use = detail_window_generator_.equip_data.can_be_material;
                on_materials_detail_window_closing_();
            }
        }
    }
}
