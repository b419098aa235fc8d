/*
 * Builds the awakening page. Awake instantiates one execute button under button_parent_ and finds
 * the nested MemoriaInfoAwakeCostRoot in nested_instance_list_, pointing that root's material-tap
 * and detail-window-closing hooks back at this page. SetData fills the base info for the target
 * and passes target and materials to the cost root. It then enables the execute button only when
 * the root reports every material both set and usable. Taps on material slots and on the execute
 * button go unchanged to cost_button_callback_ and execute_button_callback_. Awake must run before
 * SetData, because button_instance_ and cost_root_ are created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

namespace MenuMemoria
{
    public class MemoriaAwakePage : MemoriaInfoBase
    {
        [SerializeField]
        private string execute_button_textkey_;

        [SerializeField]
        private ButtonReferer button_prefab_;

        [SerializeField]
        private Transform button_parent_;

        private ButtonReferer button_instance_;

        public Action<bool, int, int, int> cost_button_callback_;
        public Action<bool> execute_button_callback_;

        private MemoriaInfoAwakeCostRoot cost_root_;

        public void OnSpawned()
        {
            // Re-points the button callback when the page is spawned; it relies on
            // button_instance_ already existing from Awake.
            button_instance_.callback = OnExecuteButtonPushed;
        }

        protected override void Awake()
        {
            base.Awake();

            button_instance_ = Instantiate<ButtonReferer>(button_prefab_);
            Transform button_instance_tran = button_instance_.transform;
            button_instance_tran.parent = button_parent_;
            button_instance_tran.localPosition = Vector3.zero;
            button_instance_tran.localScale = Vector3.one;
            button_instance_.callback = OnExecuteButtonPushed;

            foreach (var nested_instance in nested_instance_list_)
            {
                if (nested_instance is MemoriaInfoAwakeCostRoot)
                {
                    // If the list holds more than one cost root, the last one found is kept.
                    cost_root_ = nested_instance as MemoriaInfoAwakeCostRoot;
                    cost_root_.on_material_button_tapped_ = OnSelectMaterialButtonPushed;
                    cost_root_.on_material_detail_window_closing_ = OnMaterialsDetailWindowClosing;
                }
            }
        }

        public void SetData(UserEquipParam target, List<UserEquipParam> materials)
        {
            button_instance_.localizer.Key = execute_button_textkey_;

            SetData(target);

            cost_root_.SetData(target, materials);

            var all_materil_set = cost_root_.is_all_material_set;
            var all_materils_can_be_use = cost_root_.is_all_material_can_be_use;

            // Both flags must hold. For example, all materials set but one unusable gives false,
            // and the button is turned off.
            bool button_state = all_materil_set && all_materils_can_be_use;
            button_instance_.button_obj.function_state = button_state;
        }

        private void OnMaterialsDetailWindowClosing()
        {
            var all_materil_set = cost_root_.is_all_material_set;
            var all_materils_can_be_use = cost_root_.is_all_material_can_be_use;

            // Recomputed here because closing a detail window can change a material's usability
            // without a new SetData call.
            bool button_state = all_materil_set && all_materils_can_be_use;
            button_instance_.button_obj.function_state = button_state;
        }

        void OnSelectMaterialButtonPushed(bool function_state, int index, int required_master_id, int required_rack)
        {
            cost_button_callback_(function_state, index, required_master_id, required_rack);
        }

        void OnExecuteButtonPushed(bool function_state)
        {
            execute_button_callback_(function_state);
        }

        public bool all_material_set
        {
            get { return cost_root_.is_all_material_set; }
        }
    }
}
