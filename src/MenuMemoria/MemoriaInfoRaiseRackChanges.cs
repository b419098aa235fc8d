using UnityEngine;

namespace MenuMemoria
{
    /// <summary>
    /// Reuses the power-up stat preview for a rack increase of one. The level is kept unchanged and
    /// the before/after pair goes through the base two-argument UpdateUI. Because the base
    /// one-argument override is replaced, the detail and max-level toggling is not done here. Awake
    /// gives each nested skill control its list position as skill_index_.
    /// </summary>
    public class MemoriaInfoRaiseRackChanges : MemoriaInfoPowerupChanges
    {
        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < base.nested_instance_list_.Count; ++i)
            {
                // Every nested instance is assumed to be a MemoriaInfoSkillStatusBasicChanges.
                var control = base.nested_instance_list_[i] as MemoriaInfoSkillStatusBasicChanges;
                control.skill_index_ = i;
            }
        }

        protected override void UpdateUI(UserEquipParam equip)
        {
            var after = equip.Clone();

            // ラックを1だけ上げたデータを作成
            int max_rack = 10;
            // The rack is capped at 10, so the preview at rack 10 shows the same values on both
            // sides.
            after.rack = Mathf.Min(equip.rack + 1, max_rack);

            // 変化前後のパラメータを表示
            UpdateUI(equip, after);
        }
    }
}
