/*
 * Fills a level line with the current level and the level cap, and a rack line with the current
 * rack out of a fixed maximum of 10.
 */
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoLevel : MemoriaInfoBase
    {
        [SerializeField]
        protected LocalizeUILabel level_localizer_;
        [SerializeField]
        protected LocalizeUILabel rack_localizer_;

        protected override void UpdateUI(UserEquipParam equip)
        {
            level_localizer_.InsertText = new string[] { equip.level.ToString(), equip.GetLevelMax().ToString() };
            // The rack maximum is hard-coded here as 10, the same cap used by the rack preview
            // classes.
            rack_localizer_.InsertText = new string[] { equip.rack.ToString(), 10.ToString() };
        }
    }
}
