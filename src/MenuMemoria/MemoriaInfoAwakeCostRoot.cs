/*
 * Groups the awakening material buttons and forwards their events. Awake wires every nested
 * MemoriaInfoAwakeCost with its index and with callbacks into this object. SetData then gives each
 * button the awakening target and the material at the same index. The two public delegates are
 * invoked without a null check, so they must be assigned before any button is tapped or any
 * material detail window closes.
 */
using System;
using System.Collections.Generic;

namespace MenuMemoria
{
    public class MemoriaInfoAwakeCostRoot : MemoriaInfoBase
    {
        public System.Action<bool, int, int, int> on_material_button_tapped_ = null;
        public System.Action on_material_detail_window_closing_ = null;
        private List<MemoriaInfoAwakeCost> cost_buttons_ = new List<MemoriaInfoAwakeCost>();

        protected override void Awake()
        {
            base.Awake();

            // The lambda reads the field when it runs, not when it is created, so the delegate can
            // be assigned after Awake.
            System.Action on_closing = () => {
                on_material_detail_window_closing_();
            };

            for (int index = 0; index < nested_instance_list_.Count; ++index)
            {
                // Each nested instance is assumed to be a MemoriaInfoAwakeCost. Its position in
                // the list becomes its awake_cost_index and is passed back through the tap
                // callback.
                MemoriaInfoAwakeCost cost_button = nested_instance_list_[index] as MemoriaInfoAwakeCost;
                cost_button.on_cost_button_tapped_ = EachMaterialButtonCallback;
                cost_button.awake_cost_index = index;
                cost_button.on_materials_detail_window_closing_ = on_closing;
                cost_buttons_.Add(cost_button);
            }
        }

        public void SetData(UserEquipParam awake_target, List<UserEquipParam> materials)
        {
            for (int index = 0; index < cost_buttons_.Count; ++index)
            {
                UserEquipParam material;
                // The boolean result is ignored; whatever TryGetValue leaves in material is passed
                // to the button.
                GenericUtility.TryGetValue(materials, index, out material);
                cost_buttons_[index].SetData(awake_target, material);
            }
        }

        /// <summary>
        /// TrueForAll gives true for an empty button list, so a root with no buttons counts as
        /// fully set and usable.
        /// </summary>
        public bool is_all_material_set { get { return cost_buttons_.TrueForAll((MemoriaInfoAwakeCost button) => { return button.is_material_set; }); } }
        public bool is_all_material_can_be_use { get { return cost_buttons_.TrueForAll((MemoriaInfoAwakeCost button) => { return button.is_material_can_be_use; }); } }

        private void EachMaterialButtonCallback(bool function_state, int index, int required_master_id, int required_rack)
        {
            on_material_button_tapped_(function_state, index, required_master_id, required_rack);
        }
    }
}
