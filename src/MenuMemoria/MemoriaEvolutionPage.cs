/*
 * Evolution page with one button, which Awake instantiates under button_parent_. UpdateUI caches
 * two flags: whether the equip's rarity is below 6, and whether its level has reached its cap.
 * Setcallback assigns the tap handler and enables the button only if both cached flags hold and
 * the nested MemoriaInfoEvolutionChanges reports enough cost. Setcallback reads state written by
 * UpdateUI, so it should follow it.
 */
using System;
using UnityEngine;
namespace MenuMemoria
{
    using Predicate = Predicate<MemoriaInfoBase>;

    public class MemoriaEvolutionPage : MemoriaInfoBase
    {
        [SerializeField]
        private ButtonReferer button_prefab_;
        [SerializeField]
        private Transform button_parent_;

        private ButtonReferer button_instance_;

        [SerializeField] string evolution_button_textkey_;

        bool is_not_max_rarity;
        bool is_reached_max_level;

        protected override void Awake()
        {
            base.Awake();

            button_instance_ = Instantiate<ButtonReferer>(button_prefab_);
            var button_instance_tran = button_instance_.transform;
            button_instance_tran.SetParent(button_parent_);
            button_instance_tran.localPosition = Vector3.zero;
            button_instance_tran.localScale = Vector3.one;
        }

        protected override void UpdateUI(UserEquipParam equip)
        {
            button_instance_.localizer.Key = evolution_button_textkey_;

            // Example: rare 5 gives true and rare 6 gives false.
            is_not_max_rarity = equip.rare < 6;
            is_reached_max_level = equip.level >= equip.GetLevelMax();
        }

        /// <summary>
        /// Shared predicate that selects the first nested instance of type
        /// MemoriaInfoEvolutionChanges.
        /// </summary>
        static Predicate cvt = instance => instance is MemoriaInfoEvolutionChanges;

        public void Setcallback( Action<bool> callback)
        {
            button_instance_.callback = callback;

            MemoriaInfoEvolutionChanges changes =
                nested_instance_list_.Find(cvt) as MemoriaInfoEvolutionChanges;

           // The button is on only when all three conditions hold, and off in every other case.
           if (is_not_max_rarity && is_reached_max_level && changes.enough_cost)
            {
                button_instance_.button_obj.function_state = true;
            }
            else
            {
                button_instance_.button_obj.function_state = false;
            }
        }
    }
}
