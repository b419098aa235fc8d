/*
 * Shows one evolution cost slot: the item icon, a held/required amount label, and an
 * enough/not-enough/unrequired state. The parent reads that state back through enough_condition.
 * SetCost must be called before enough_condition is read, otherwise it holds the enum default,
 * Enough.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoEvolutionCost : MemoriaInfoBase
    {
        [SerializeField]
        private ExternalizedUILabel amount_label_;
        [SerializeField]
        private List<GameObject> inactive_on_no_cost_;


        /// <summary>
        /// Unrequired marks an empty slot, which callers treat as satisfied just like Enough.
        /// </summary>
        public enum CostEnoughCondition
        {
            Enough,
            NotEnough,
            Unrequired,
        }
        public CostEnoughCondition enough_condition { get; private set; }

        public void SetCost(int item_master_id, int required_amount, int holding_amount)
        {
            common_icon_instances_[0].SetIcon(item_master_id, false);

            // Master id 0 means an empty slot: the objects in inactive_on_no_cost_ are hidden and
            // the label shows "---".
            foreach (var o in inactive_on_no_cost_)
                o.SetActive(item_master_id != 0);

            if (item_master_id == 0)
            {
                amount_label_.text = "---";
                enough_condition = CostEnoughCondition.Unrequired;

                return;
            }

            // Holding exactly the required amount counts as enough.
            if (required_amount <= holding_amount)
            {
                // Only the enough case caps the held count for display: holding 1200 of 5 shows
                // "999+/5".
                amount_label_.text = string.Format("{0}/{1}", (holding_amount <= 999 ? holding_amount.ToString() : "999+"), required_amount);

                common_icon_instances_[0].SetColor(Color.white, true);

                enough_condition = CostEnoughCondition.Enough;
            }
            else
            {
                // The held count is wrapped in a red colour tag and the icon is greyed out. For
                // example, holding 3 of 5 shows a red "3" then "/5".
                amount_label_.text = string.Format("[FF1F1FFF]{0}[-]/{1}", holding_amount, required_amount);

                common_icon_instances_[0].SetColor(Color.gray, true);

                enough_condition = CostEnoughCondition.NotEnough;
            }
        }

    }
}
