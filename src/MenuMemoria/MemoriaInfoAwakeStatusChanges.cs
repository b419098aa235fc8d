/*
 * Shows stats before and after awakening. The after state is a clone whose id is replaced with the
 * awakened memoria id from the awake dictionary. Both states go through CalculatedEquipParam in
 * Rack mode. Column 0 of each label list gets the current equip and column 1 gets the awakened
 * one, so every list needs at least two entries. The awakened clone also becomes model_equip and
 * the icon. A cached instance and master id pair skips the rebuild when the same equip is shown
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoAwakeStatusChanges : MemoriaInfoBase
    {
        [SerializeField]
        private List<ExternalizedUILabel> hp_labels_;
        [SerializeField]
        private List<ExternalizedUILabel> attack_labels_;
        [SerializeField]
        private List<ExternalizedUILabel> defence_labels_;
        [SerializeField]
        private List<ExternalizedUILabel> speed_labels_;
        [SerializeField]
        private List<ExternalizedUILabel> crit_rate_labels_;
        [SerializeField]
        private List<ExternalizedUILabel> crit_power_labels_;
        [SerializeField]
        private List<UISprite> rarity_sprites_;
        [SerializeField]
        private List<string> sprite_name_format_;

        private long previous_equip_instance_id;
        private int previous_equip_master_id;

        protected override void Awake()
        {
            base.Awake();

            // Opening the icon's detail view calls ReleaseModel, and closing it calls LoadModel.
            MenuCommonIcon icon = common_icon_instances_[0];
            icon.open_detail_call_back_ = ReleaseModel;
            icon.close_detail_call_back_ = LoadModel;
        }

        protected override void UpdateUI(UserEquipParam equip)
        {
            // DirtyCheck
            if (previous_equip_instance_id == equip.instance_id && previous_equip_master_id == equip.id)
                return;
            // Both ids are cached so that a different memoria on the same instance still counts as
            // a change.
            previous_equip_instance_id = equip.instance_id;
            previous_equip_master_id = equip.id;

            // 上げる前データを取得
            DictionaryAwakeCost awake_dictionary_data;
            dict_system.TryGetAwakeDictionary(equip.id, out awake_dictionary_data);

            // 上げた後データ
            UserEquipParam changed_equip = equip.Clone();
            changed_equip.id = awake_dictionary_data.cost_item.after_memoria_id;
            // Instance id -1 marks the clone as a preview entry, not a piece the user owns.
            changed_equip.instance_id = -1;
            // The model shown is the awakened form, not the current one.
            model_equip = changed_equip;

            // パラメータ取得
            List<CalculatedEquipParam> changed_parameter_list = new List<CalculatedEquipParam>()
            {
                new CalculatedEquipParam(equip, CalculatedEquipParam.CalculationType.Rack),
                new CalculatedEquipParam(changed_equip, CalculatedEquipParam.CalculationType.Rack),
            };

            // パラメータ
            for (int i = 0; i < changed_parameter_list.Count; ++i)
            {
                CalculatedEquipParam parameter = changed_parameter_list[i];
                hp_labels_[i].text = parameter.hp.ToString();
                attack_labels_[i].text = parameter.attack.ToString();
                defence_labels_[i].text = parameter.defence.ToString();
                speed_labels_[i].text = parameter.speed.ToString();
                crit_rate_labels_[i].text = parameter.critical_rate.ToString();
                crit_power_labels_[i].text = parameter.critical_power.ToString();
                // Both columns format equip.rare, each with its own format string from
                // sprite_name_format_.
                rarity_sprites_[i].spriteName = string.Format(sprite_name_format_[i], equip.rare);
            }

            // アイコン
            common_icon_instances_[0].SetIcon(changed_equip);

        }
    }
}
