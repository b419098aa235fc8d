/*
 * Icon for one pose motion, marked selected when it is the motion playing on the currently
 * selected character.
 */
using UnityEngine;

public class MenuPoseIcon : MenuViewModeIconBase
{
    private CharacterViewMain main_;
    
    public DictionaryViewModeMotion motion_data_;

    public MenuPoseIcon()
    {

    }

    public override void InitIcon (UserEquipParam data)
    {

    }

    public override void InitIcon (int id, int chara_id = 0)
    {
        if(main_==null)main_= GameObject.Find ("CharacterViewMain").GetComponent<CharacterViewMain> ();
        data_system_ = GameSystem.instance.data_system;
        motion_data_ = data_system_.dictionary_data_system.GetViewModeMotion (id);
        // The sprite name is built from the id alone, so id 3 uses "ch_pose_icon_3".
        SetIcon ("ch_pose_icon_"+id);
        int character_id = main_.change_character_.select_character_id;
        SetIconActive(false);
        if (main_.change_character_.GetPlayMotionId(character_id) == id) {
            SetIconActive (true);
        }
    }
}
