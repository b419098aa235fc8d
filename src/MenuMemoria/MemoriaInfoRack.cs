/*
 * Previews a rack merge. It shows the current level and cap, the current rack, and the rack after
 * adding the material's rack, capped at 10. With no material set, the material counts as rack 1.
 * For example, rack 8 with a rack-4 material gives 12, which is capped and shown as "10/10".
 */
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoRack : MemoriaInfoBase
    {
        [SerializeField]
        protected LocalizeUILabel level_localizer_;
        [SerializeField]
        protected LocalizeUILabel rack_current_localizer_;
        [SerializeField]
        protected ExternalizedUILabel rack_after_label_;

        public void SetData(UserEquipParam equip, UserEquipParam material)
        {
            level_localizer_.InsertText = new string[] { equip.level.ToString(), equip.GetLevelMax().ToString() };
            rack_current_localizer_.InsertText = new string[] { equip.rack.ToString() };

            int max_rack = 10;
            int rack_material = (material != null) ? material.rack : 1;
            rack_after_label_.text = Mathf.Min(equip.rack + rack_material, max_rack).ToString() + "/" + max_rack.ToString();
        }
    }
}
