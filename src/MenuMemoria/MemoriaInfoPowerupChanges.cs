/*
 * Previews the HP, attack and defence change from a one-level power-up, with both states computed
 * in Rack mode. When the equip is already at its level cap, the detail block is swapped for a "max
 * level" label. The protected two-argument UpdateUI takes any before/after pair, and the
 * rack-raising subclass reuses it.
 */
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoPowerupChanges : MemoriaInfoBase
    {
        [SerializeField]
        private GameObject detail;
        [SerializeField]
        private GameObject already_max_level_label;
        [SerializeField]
        private ExternalizedUILabel before_hp_;
        [SerializeField]
        private ExternalizedUILabel after_hp_;
        [SerializeField]
        private ExternalizedUILabel before_attack_;
        [SerializeField]
        private ExternalizedUILabel after_attack_;
        /// <summary>
        /// FormerlySerializedAs keeps the references that were saved under the old spelling of the
        /// field name.
        /// </summary>
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("before_defense_")]
        private ExternalizedUILabel before_defence_;
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("after_defense_")]
        private ExternalizedUILabel after_defence_;

        protected override void UpdateUI(UserEquipParam equip)
        {
            var after = equip.Clone();

            int max_level = equip.GetLevelMax();
            // The preview level is capped at the maximum: level 29 with a cap of 30 gives 30.
            after.level = Mathf.Min(equip.level + 1, max_level);

            // Only an exact match with the cap counts as maxed.
            if (equip.level == max_level)
            {
                // レベル最大ならば情報をオミットして、最大レベルであることを示すラベルをアクティブにする
                detail.SetActive(false);
                already_max_level_label.SetActive(true);
            }
            else
            {
                detail.SetActive(true);
                already_max_level_label.SetActive(false);

                // 変化前後のパラメータ
                UpdateUI(equip, after);
            }
        }

        /// <summary>
        /// Unlike the one-argument override, this overload writes the labels without toggling the
        /// detail block or the max label.
        /// </summary>
        protected void UpdateUI(UserEquipParam before, UserEquipParam after)
        {
            CalculatedEquipParam before_param = new CalculatedEquipParam(before, CalculatedEquipParam.CalculationType.Rack);
            CalculatedEquipParam after_param = new CalculatedEquipParam(after, CalculatedEquipParam.CalculationType.Rack);

            before_hp_.text = before_param.hp.ToString();
            after_hp_.text = after_param.hp.ToString();

            before_attack_.text = before_param.attack.ToString();
            after_attack_.text = after_param.attack.ToString();

            before_defence_.text = before_param.defence.ToString();
            after_defence_.text = after_param.defence.ToString();
        }
    }
}
