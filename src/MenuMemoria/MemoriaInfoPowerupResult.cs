/*
 * Writes the equip's current level as the only inserted value of the result label.
 */
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoPowerupResult : MemoriaInfoBase
    {
        [SerializeField]
        private LocalizeUILabel level_localizer_;

        protected override void UpdateUI(UserEquipParam equip)
        {
            level_localizer_.InsertText = new string[] { equip.level.ToString() };
        }
    }
}
