/*
 * Shows one rack-raise material slot: icon, item name, level, rack and a notification text whose
 * key depends on the material type. The icon in the first slot doubles as a button. Its
 * ButtonReferer is fetched in Awake, so button_callback and button_function_state only work after
 * Awake has run.
 */
using System;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoRaiseRackCost : MemoriaInfoBase
    {
        [SerializeField]
        private LocalizerTextkeyPair level_label_;
        [SerializeField]
        private LocalizerTextkeyPair item_name_label_;
        [SerializeField]
        private LocalizerTextkeyPair rack_label_;
        [SerializeField]
        private LocalizeUILabel notification_localizer_;
        [SerializeField]
        private string notification_text_key_by_equip_;
        [SerializeField]
        private string notification_text_key_by_stone_;
        [SerializeField]
        private string notification_text_key_not_set_;
        [SerializeField]
        private UISprite plus_icon;
        private ButtonReferer icon_button_;

        /// <summary>
        /// Both properties pass straight through to the icon's ButtonReferer.
        /// </summary>
        public Action<bool> button_callback { get { return icon_button_.callback; } set { icon_button_.callback = value; } }
        public bool button_function_state { get { return icon_button_.button_obj.function_state; } set { icon_button_.button_obj.function_state = value; } }

        protected override void Awake()
        {
            base.Awake();

            icon_button_ = common_icon_instances_[0].GetComponent<ButtonReferer>();
            plus_icon.enabled = true;
        }

        public void SetData(int master_id, int level, int rack)
        {
            common_icon_instances_[0].SetIcon(master_id, false);

            // A master id of 0 or below means no material is chosen. The labels are reset, the
            // plus icon is shown, and the not-set notification key is used.
            if (master_id <= 0)
            {
                //未設定の時. 上げる情報の消去
                item_name_label_.SetData(0);
                level_label_.SetData(0);
                rack_label_.SetData(0);
                plus_icon.enabled = true;
                notification_localizer_.Key = notification_text_key_not_set_;
                return;
            }

            item_name_label_.SetFixedKey(master_id.GetName());
            level_label_.SetData(level);
            rack_label_.SetData(rack);
            plus_icon.enabled = false;

            // Item-type materials use the stone notification key. Anything else uses the equip
            // key, with the rack passed in as the inserted text.
            if (master_id.GetDictionaryKind_Enum() == GameDefine.TYPE.ITEM_TYPE_ITEM)
            {
                notification_localizer_.Key = notification_text_key_by_stone_;
            }
            else
            {
                notification_localizer_.Key = notification_text_key_by_equip_;
                notification_localizer_.InsertText = new string[] { rack.ToString() };
            }
        }
    }
}
