/*
 * Power-up page with two cost buttons; Awake creates one per entry of button_parents_. UpdateUI
 * works out the stone cost of one level and of a batch of up to ten levels, adding up per-level
 * powerup dictionary entries. SetCallback gives button 0 the one-level cost and button 1 the batch
 * cost, and labels them with their level counts. At max level, both buttons get an extra false
 * argument. SetCallback needs at least two buttons and two callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace MenuMemoria
{
    public class MemoriaPowerupPage : MemoriaInfoBase
    {
        [SerializeField]
        private CostButton button_prefab_;
        [SerializeField]
        private List<Transform> button_parents_;

        private List<CostButton> button_instances_ = new List<CostButton>();

        private int cost_next;
        private int cost_unit;
        private int level_unit;

        [SerializeField]
        private string execute_button_textkey_ = "memoria_powerup_by_level";

        protected override void Awake()
        {
            base.Awake();

            foreach (var parent in button_parents_)
            {
                CostButton btn_instance = Instantiate<CostButton>(button_prefab_);
                Transform btn_instance_t = btn_instance.transform;
                btn_instance_t.SetParent(parent);
                btn_instance_t.localPosition = Vector3.zero;
                btn_instance_t.localScale = Vector3.one;
                button_instances_.Add(btn_instance);
            }
        }

        protected override void UpdateUI(UserEquipParam equip)
        {
            int max_level = equip.GetLevelMax();
            // The batch is capped at 10 and drops to 0 at the level cap; for example, level 45 of
            // max 50 gives 5.
            level_unit = Math.Min(max_level - equip.level, 10);
            // The single step costs 0 at max level, because zero levels are added.
            cost_next = CalcCost(equip.level, (equip.level == max_level) ? 0 : 1);
            cost_unit = CalcCost(equip.level, level_unit);
        }

        /// <summary>
        /// Adds the dictionary cost of each level from current_levet+1 through current_levet+count.
        /// For example, level 3 with count 2 adds entries 4 and 5; count 0 returns 0.
        /// </summary>
        private int CalcCost(int current_levet, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++)
            {
                var idx = current_levet + 1 + i;
                DictionaryPowerup instance = dict_system.powerup_dictionary[idx];
                sum += instance.num;
            }
            return sum;
        }

        public void SetCallback(params Action<bool>[] callbacks)
        {
            // level_unit is 0 only when the equip is at its level cap, and then both buttons get
            // the extra false argument.
            if(level_unit == 0)
            {
                button_instances_[0].Initialize(callbacks[0], CommonCostUI.CostKind.StrengthenStone, cost_next, false);
                button_instances_[1].Initialize(callbacks[1], CommonCostUI.CostKind.StrengthenStone, cost_unit, false);
            }
            else
            {
                button_instances_[0].Initialize(callbacks[0], CommonCostUI.CostKind.StrengthenStone, cost_next);
                button_instances_[1].Initialize(callbacks[1], CommonCostUI.CostKind.StrengthenStone, cost_unit);
            }

            button_instances_[0].text_localizer.Key = execute_button_textkey_;
            // Button 0 always reads as one level; button 1 shows the batch size, which can be 0.
            button_instances_[0].text_localizer.InsertText = new string[] { "1" };

            button_instances_[1].text_localizer.Key = execute_button_textkey_;
            button_instances_[1].text_localizer.InsertText = new string[] { level_unit.ToString() };
        }
    }
}
