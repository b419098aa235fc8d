/*
 * Fills the name header: the memoria name, a category line, an attribute icon and the rarity.
 * Costumes show the character's full name and no attribute icon. Any other kind is treated as a
 * weapon: its dictionary data is cast to DictionaryWeapon for the attribute and for the weapon
 * kind text key.
 */
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaInfoName : MemoriaInfoBase
    {
        [SerializeField]
        private ExternalizedUILabel memoria_name_label_;
        [SerializeField]
        private LocalizeUILabel memoria_category_label_;
        [SerializeField]
        private UISprite attribute_icon_;
        [SerializeField]
        private string attribute_icon_name_format_;
        [SerializeField]
        private MenuRaritySprite rarity_;

        protected override void UpdateUI(UserEquipParam equip)
        {
            memoria_name_label_.text = equip.id.GetName();

            if (equip.kind_ == global::MemoriaKind.Costume)
            {
                SetAttribute(Attribute.Non);
                memoria_category_label_.SetText(Seven.GetCharaFullName(equip.id));
            }
            else
            {
                // The cast assumes that every non-costume memoria has DictionaryWeapon data.
                var dictionary_data = equip.GetDictionaryData() as DictionaryWeapon;
                
                SetAttribute(dictionary_data.attribute);

                memoria_category_label_.Key = "common_weapon_kind_" + dictionary_data.weapon_kind.ToString();
            }

            rarity_.SetRarityByEquipData(equip);
        }

        private void SetAttribute(Attribute attribute)
        {
            // Attribute.Non hides the icon and leaves the previous sprite name unchanged. Any
            // other value picks a sprite named after the attribute's integer value, through the
            // format string.
            bool is_on = !(attribute == Attribute.Non);
            attribute_icon_.enabled = is_on;

            if (!is_on)
                return;

            attribute_icon_.spriteName = string.Format(attribute_icon_name_format_, (int)attribute);
        }
    }
}
