/*
 * Icon for one back item in view mode; its selection mark follows the back item currently held by
 * CharacterViewMain.
 */
using UnityEngine;

public class MenuBackIcon : MenuViewModeIconBase
{
    private CharacterViewMain main_;

    [SerializeField]
    private string camera_sprite_name_;

    public DictionaryBack back_data_;

    public MenuBackIcon()
    {

    }

    public override void InitIcon (UserEquipParam data)
    {
        base.InitIcon (data);
        data_system_ = GameSystem.instance.data_system;
        back_data_ = data_system_.dictionary_data_system.GetBackDictionary(data.id);
        SetIcon (back_data_.icon_name);
    }

    public override void InitIcon (int id, int chara_id = 0)
    {
        // CharacterViewMain is found by name once and cached for later calls.
        if(main_==null)main_= GameObject.Find ("CharacterViewMain").GetComponent<CharacterViewMain> ();
        data_system_ = GameSystem.instance.data_system;
        SetIconActive(false);
        
        if (main_.back_data_ != null && main_.back_data_.weapon_id == id) {
            SetIconActive (true);
        }

        // Negative ids get the camera sprite and a DictionaryBack with only weapon_id set, so no
        // dictionary lookup is made.
        if (id < 0) {
            SetIcon (camera_sprite_name_);
            back_data_ = new DictionaryBack ();
            back_data_.weapon_id = id;
        } else {

            back_data_ = data_system_.dictionary_data_system.GetBackDictionary (id);

            SetIcon (back_data_.icon_name);

        }
    }

}
