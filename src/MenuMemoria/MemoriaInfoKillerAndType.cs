/*
 * Builds the killer or type effect lines for a memoria. Weapons show each killer effect before and
 * after awakening side by side; the after values come from a clone carrying the awakened memoria
 * id. Costumes show only type lines. Each line is assembled from text keys whose numeric part is
 * padded to three digits. Entries with kind 0 are skipped, and a kind other than Weapon or Costume
 * leaves the panel untouched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoKillerAndType : MemoriaInfoBase
    {
        /// <summary>
        /// A pair of labels, one for the current weapon effect and one for the effect after
        /// awakening.
        /// </summary>
        [System.Serializable]
        public class WeaponLabel
        {
            [SerializeField]
            private UILabel base_label_;
            [SerializeField]
            private UILabel after_label_;
            public UILabel base_label { get { return base_label_; } }
            public UILabel after_label { get { return after_label_; } }
        }

        [SerializeField]
        private LocalizeUILabel killer_title_;
        [SerializeField]
        private List<GameObject> wep_effect_parent_;
        [SerializeField]
        private List<UILabel> cos_effect_list_ = new List<UILabel>();
        [SerializeField]
        private List<WeaponLabel> wep_effect_list_ = new List<WeaponLabel>();

        protected override void UpdateUI(UserEquipParam equip)
        {
            DictionaryDataSystem dic = GameSystem.instance.data_system.dictionary_data_system;
            TextManager t_man = GameSystem.instance.text_manager;


            if (equip.kind_ == global::MemoriaKind.Weapon)
            {
                killer_title_.Key = "killer_detail";
                DictionaryAwakeCost awake_dictionary_data;
                dic.TryGetAwakeDictionary(equip.id, out awake_dictionary_data);
                var target_equip = equip.Clone();
                target_equip.id = awake_dictionary_data.cost_item.after_memoria_id;
                target_equip.instance_id = -1;

                // Weapon mode hides all costume lines and shows the weapon parents, then clears
                // every pair so that slots with kind 0 end up blank.
                foreach (var o in cos_effect_list_)
                    o.gameObject.SetActive(false);
                foreach (var o in wep_effect_parent_)
                    o.SetActive(true);

                foreach (var o in wep_effect_list_)
                {
                    o.base_label.text = string.Empty;
                    o.after_label.text = string.Empty;
                }

                // Index i is used in the killer kind list, in wep_effect_list_ and in
                // killer_rate_, so the label list must be at least as long as the kind list.
                for (int i = 0; i < equip.dictionary_data.killer_kind_list_.Count; ++i)
                {
                    if (equip.dictionary_data.killer_kind_list_[i] != 0)
                    {
                        // Kind 5 becomes the key "killer_kind_name_005"; then the "killer" text
                        // and the power text for the rate at the same index are appended.
                        wep_effect_list_[i].base_label.text = t_man.GetTextData("killer_kind_name_" + string.Format("{0:D3}", equip.dictionary_data.killer_kind_list_[i])).text;
                        wep_effect_list_[i].base_label.text += t_man.GetTextData("killer").text;
                        wep_effect_list_[i].base_label.text += t_man.GetTextData("killer_power_" + string.Format("{0:D3}", dic.GetWeaponDictionary(equip.id).killer_rate_[i])).text;

                        // The after label uses the awakened memoria's kind and rate at the same
                        // index, which may differ from the current ones.
                        wep_effect_list_[i].after_label.text = t_man.GetTextData("killer_kind_name_" + string.Format("{0:D3}", target_equip.dictionary_data.killer_kind_list_[i])).text;
                        wep_effect_list_[i].after_label.text += t_man.GetTextData("killer").text;
                        wep_effect_list_[i].after_label.text += t_man.GetTextData("killer_power_" + string.Format("{0:D3}", dic.GetWeaponDictionary(target_equip.id).killer_rate_[i])).text;
                    }
                }
            }
            else if (equip.kind_ == global::MemoriaKind.Costume)
            {
                killer_title_.Key = "type_detail";

                foreach (var o in wep_effect_parent_)
                    o.SetActive(false);

                // Costume entries with kind 0 are emptied but keep their current active state;
                // only non-zero kinds are switched on.
                foreach (var o in cos_effect_list_)
                    o.text = string.Empty;

                for (int i = 0; i < equip.dictionary_data.killer_kind_list_.Count; ++i)
                {
                    if (equip.dictionary_data.killer_kind_list_[i] != 0)
                    {
                        cos_effect_list_[i].gameObject.SetActive(true);
                        cos_effect_list_[i].text = t_man.GetTextData("killer_kind_name_" + string.Format("{0:D3}", equip.dictionary_data.killer_kind_list_[i])).text;
                        cos_effect_list_[i].text += t_man.GetTextData("type").text;
                    }
                }
            }
        }

    }
}
