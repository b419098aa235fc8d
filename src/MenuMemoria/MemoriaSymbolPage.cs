/*
 * Symbol power-up page with one cost button, built in Awake. UpdateUI remembers the equip's first
 * symbol. Setcallback compares that symbol's next level with the maximum MemoriaSettings gives for
 * its rarity. If there is room, it reads the coin cost for that level and shows it on the button;
 * otherwise it uses a cost of 0 and passes an extra false argument. The chosen cost kind and
 * amount stay in cost_id_amount_pair for callers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaSymbolPage : MemoriaInfoBase
    {
        [SerializeField]
        private CostButton button_prefab_;
        [SerializeField]
        private Transform button_parent_;

        private CostButton button_instance_;

        [SerializeField]
        private string powerup_symbol_textkey_;

        SymbolParam target_symbol;

        public KeyValuePair<CommonCostUI.CostKind, int> cost_id_amount_pair { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            button_instance_ = Instantiate<CostButton>(button_prefab_);
            Transform button_instance_tran = button_instance_.transform;
            button_instance_tran.SetParent(button_parent_);
            button_instance_tran.localPosition = Vector3.zero;
            button_instance_tran.localScale = Vector3.one;
        }

        protected override void UpdateUI(UserEquipParam equip)
        {
            // Only the first symbol is used, so equip.symbol must hold at least one entry.
            target_symbol = equip.symbol[0];
        }

        public void Setcallback(System.Action<bool> callback)
        {
            int max_level = MemoriaSettings.k_max_symbol_level(target_symbol.GetSymbolRarity());
            int next_level = target_symbol.level + 1;

            // Example: level 4 with max 5 gives next level 5, which is allowed; at level 5 the
            // next level is 6 and the else branch runs.
            if (next_level <= max_level)
            {
                // The coin field of the symbol cost is paired with the StrengthenStone kind.
                int cost = dict_system.GetSymbolCostDictionary(next_level).symbol_cost.coin;
                cost_id_amount_pair = new KeyValuePair<CommonCostUI.CostKind, int>(CommonCostUI.CostKind.StrengthenStone, cost);

                button_instance_.Initialize(callback, cost_id_amount_pair.Key, cost_id_amount_pair.Value);
                button_instance_.text_localizer.Key = powerup_symbol_textkey_;
            }
            else
            {
                cost_id_amount_pair = new KeyValuePair<CommonCostUI.CostKind, int>(CommonCostUI.CostKind.StrengthenStone, 0);

                button_instance_.Initialize(callback, cost_id_amount_pair.Key, cost_id_amount_pair.Value, false);
                button_instance_.text_localizer.Key = powerup_symbol_textkey_;
            }
        }
    }
}
