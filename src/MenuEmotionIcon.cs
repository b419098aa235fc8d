/*
 * Icon for one facial motion, marked selected when it is the motion playing on the currently
 * selected character; the UserEquipParam overload does nothing.
 */
using UnityEngine;

public class MenuEmotionIcon : MenuViewModeIconBase
{
    private CharacterViewMain main_;

    public ResourcesViewModeFacialMotion facial_data_;

    public MenuEmotionIcon()
    {

    }

    public override void InitIcon (UserEquipParam data)
    {

    }

    public override void InitIcon (int id, int chara_id = 0)
    {
        if(main_==null)main_= GameObject.Find ("CharacterViewMain").GetComponent<CharacterViewMain> ();
        data_system_ = GameSystem.instance.data_system;
        facial_data_ = data_system_.resources_data_system.GetViewModeFacialMotion (id);
        SetIcon (facial_data_.icon_name);

        // Selection is checked against select_character_id, not the chara_id argument, which this
        // method ignores.
        int character_id = main_.change_character_.select_character_id;
        SetIconActive(false);
        if (main_.change_character_.GetPlayFacialMotionId(character_id)==id) {
            SetIconActive(true);
        }
    }
}
