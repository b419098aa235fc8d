/*
 * Base MonoBehaviour for memoria windows. Init stores the owning MemoriaMain and the dictionary
 * system, spawns an optional name window under body_, and numbers each execute button by its list
 * index, sending taps to OnExePush. SetMemoria stores the equip and its dictionary data, then runs
 * the virtual steps that fill name, level, status labels, material labels and button enable
 * states. ClearMemoria sets the labels to "---" and disables every button. Subclasses override
 * GetStatus, IsCanExe, OnExePush and the other virtual steps. The public getters read cost and
 * limit data for the current equip, so Init and SetMemoria must run first.
 */
using GeneralizationInput;
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaWindowBase : MonoBehaviour
    {
        protected MemoriaMain main_;
        private DictionaryDataSystem dictionary_system_;

        protected UserEquipParam equip_param_;
        protected DictionaryEquipBase dictionary_equip_;

        [Header("WindowBase")]
        [SerializeField]
        private Transform body_;
        [SerializeField]
        private Transform name_window_prefab_;
        private MemoriaNameWindow name_window_;


        [SerializeField]
        private List<UILabel> status_list_;
        [SerializeField]
        private List<UILabel> need_material_list_;
        [SerializeField]
        private List<MemoriaExeButton> exe_button_list_;

        /// <summary>
        /// Must run before SetMemoria or any getter, because main_ and dictionary_system_ are set
        /// here.
        /// </summary>
        public virtual void Init(MemoriaMain main)
        {
            main_ = main;
            dictionary_system_ = GameSystem.instance.data_system.dictionary_data_system;
            InitNameWindow();
            InitExeButton();
        }

        private void InitNameWindow()
        {
            // A window with no name prefab skips this step, and SetName then does nothing.
            if (name_window_prefab_ == null) { return; }
            Transform obj = main_.Spawn("Memoria", name_window_prefab_, body_);
            name_window_ = obj.GetComponent<MemoriaNameWindow>();
        }

        private void InitExeButton()
        {
            for(int i = 0; i< exe_button_list_.Count; i++)
            {
                MemoriaExeButton button = exe_button_list_[i];
                // The stored index equals the position that SetExeButton passes to IsCanExe for
                // this button.
                button.tab_index_ = i;
                button.callback_tap = OnExePush;
            }
        }


        public void SetMemoria(UserEquipParam param)
        {
            // A null equip leaves the previous data and labels as they were.
            if (param == null) { return; }
            equip_param_ = param;
            dictionary_equip_ = equip_param_.GetDictionaryData();

            SetName();
            SetLv();
            SetStatus(status_list_);
            SetNeedMaterial(need_material_list_);
            SetExeButton(exe_button_list_);
        }

        public void ClearMemoria()
        {
            ClearStatus(status_list_);
            ClearNeedMaterial(need_material_list_);
            ClearExeButton(exe_button_list_);
        }

        protected virtual void SetName()
        {
            if(name_window_ == null) { return; }
            name_window_.SetName(equip_param_);
        }

        protected virtual void SetLv()
        {

        }

        protected virtual void SetStatus(List<UILabel> label)
        {
            // A non-empty list needs seven labels: name, HP, attack, defense, speed, critical rate
            // and critical power. Only the name label may be null.
            if(label.Count == 0) { return; }
            BattleParam.EquipmentParam param = GetStatus();
            if(label[0] != null)
            {
                label[0].text = param.name_;
            }
            // The "#,0" format groups thousands, so 12345 shows as 12,345.
            label[1].text = param.max_hp_.ToString("#,0");
            label[2].text = param.attack_.ToString("#,0");
            label[3].text = param.defense_.ToString("#,0");
            label[4].text = param.speed_.ToString();
            label[5].text = param.critical_rate_.ToString() + "%";
            label[6].text = param.critical_power_.ToString() + "%";
        }

        protected virtual BattleParam.EquipmentParam GetStatus()
        {
            return new BattleParam.EquipmentParam();
        }

        protected virtual void ClearStatus(List<UILabel> label)
        {
            foreach(var l in label)
            {
                if (l == null) { continue; }
                l.text = "---";
            }
        }

        protected virtual void SetNeedMaterial(List<UILabel> label)
        {
            foreach(var l in label)
            {
                // The base version only colors the labels red; their text is left to subclasses.
                l.color = Color.red;
            }
        }

        protected virtual void ClearNeedMaterial(List<UILabel> label)
        {
            foreach (var l in label)
            {
                if (l == null) { continue; }
                l.text = "---";
            }
        }

        protected virtual void SetExeButton(List<MemoriaExeButton> button_list)
        {
            for (int i = 0; i < button_list.Count; i++)
            {
                MemoriaExeButton button = button_list[i];
                button.SetButtonEnable(IsCanExe(i));
            }
        }

        protected virtual void ClearExeButton(List<MemoriaExeButton> button_list)
        {
            foreach (var button in button_list)
            {
                button.SetButtonEnable(false);
            }
        }

        protected virtual void OnExePush(int index)
        {
        }

        protected virtual bool IsCanExe(int index)
        {
            // Default: no execute button is enabled.
            return false;
        }

        public DictionaryPowerup GetPowerupCost(int level)
        {
            // Indexed by the level whose cost is wanted; the power-up page asks for the current
            // level + 1 and up.
            return dictionary_system_.powerup_dictionary[level];
        }

        public DictionaryEvolution GetEvolutionCost()
        {
            var ret = dictionary_system_.GetEvolutionDictionary(equip_param_);
            return ret;
        }

        public WebClient.Struct.DicAwakeCost GetAwakeCost()
        {
            DictionaryAwakeCost ret;
            // Returns null when the equip has no awake entry.
            if (!dictionary_system_.TryGetAwakeDictionary(equip_param_.id, out ret))
            {
                return null;
            }
            return ret.cost_item;
        }

        public DictionarySymbolCost GetSymbolCost()
        {
            // Cost of raising the first symbol by one level, so at least one symbol must be
            // attached.
            return dictionary_system_.GetSymbolCostDictionary(equip_param_.symbol[0].level + 1);
        }

        public int GetRareMax()
        {
            int kind = Seven.GetDictionaryKind(equip_param_.id);
            DictionaryRarityLevel dict = dictionary_system_.GetRarityLevelDictionary(kind);
            // The maximum rarity is the number of entries in the max_level list of the rarity
            // dictionary for this equip's kind.
            return dict.max_level.Count;
        }

        public int GetRackMax()
        {
            // Starts at 1 and adds (level cap − 1) for each skill slot below the equip's rarity,
            // skipping slots that hold 80000000. For example, rare 2 with skill caps 5 and 3 gives
            // 1 + 4 + 2 = 7.
            int lm = 1;
            for (int i = 0; i < dictionary_equip_.skill_.Count; i++)
            {
                if (i >= equip_param_.rare) { continue; }
                int skill = dictionary_equip_.skill_[i];
                if (skill == 80000000) { continue; }
                lm += Seven.GetLevelMax(skill) - 1;
            }
            return lm;
        }

        public bool IsSymbolEquip()
        {
            return equip_param_.symbol.Count > 0;
        }
    }
}
