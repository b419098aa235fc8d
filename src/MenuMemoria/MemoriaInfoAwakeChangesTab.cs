/*
 * Shows before and after comparisons for awakening in a spawned tab set. UpdateUI keeps the target
 * as the "before" equip. It builds the "after" equip by cloning the target and giving the clone
 * the awake dictionary's after_memoria_id, then initializes the tab manager. As each tab page
 * spawns, its UI component is cached by tab index. When a page is shown, the status and killer
 * tabs get the before equip and the skill tab gets the after equip.
 */
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoAwakeChangesTab : MemoriaInfoBase
    {
        [SerializeField]
        Common.UI.TabManagerForSpawn changes_tab_;

        MemoriaInfoSkills skill_ui_;
        MemoriaInfoAwakeStatusChanges status_ui_;
        MemoriaInfoKillerAndType killer_ui_;

        UserEquipParam before_awake_;
        UserEquipParam after_awake_;

        protected override void UpdateUI(UserEquipParam awake_target)
        {
            before_awake_ = awake_target;
            var after = awake_target.Clone();
            DictionaryAwakeCost cost;
            dict_system.TryGetAwakeDictionary(before_awake_.id, out cost);
            // Only the id is changed on the clone, so the skill tab shows the skills of the
            // awakened form.
            after.id = cost.cost_item.after_memoria_id;
            after_awake_ = after;

            // OnPageShown fills two of the tab manager's callback slots. It reads the UI fields
            // that OnPageSpawned caches, so a page must be spawned before it is shown.
            changes_tab_.Initialize(OnPageSpawned, OnPageShown, OnPageShown, null);
        }

        private void OnPageShown(int tab_index, GameObject go)
        {
            // The tab index is cast straight onto the enum; an index with no matching case does
            // nothing.
            var tab = (AwakeChnages_TabMultiVar)tab_index;
            switch (tab)
            {
                case AwakeChnages_TabMultiVar.Status: status_ui_.SetData(before_awake_); break;
                case AwakeChnages_TabMultiVar.Skill: skill_ui_.SetData(after_awake_); break;
                case AwakeChnages_TabMultiVar.Killer: killer_ui_.SetData(before_awake_); break;
            }
        }

        private void OnPageSpawned(int tab_index, GameObject go)
        {
            var tab = (AwakeChnages_TabMultiVar)tab_index;
            switch (tab)
            {
                case AwakeChnages_TabMultiVar.Status: status_ui_ = go.GetComponent<MemoriaInfoAwakeStatusChanges>(); break;
                case AwakeChnages_TabMultiVar.Skill: skill_ui_ = go.GetComponent<MemoriaInfoSkills>(); break;
                case AwakeChnages_TabMultiVar.Killer: killer_ui_ = go.GetComponent<MemoriaInfoKillerAndType>(); break;
            }
        }
    }
}
