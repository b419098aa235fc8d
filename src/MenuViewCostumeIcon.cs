/*
 * Icon for one body costume of a given character, marked selected when that character's saved
 * body_id matches it.
 */
using UnityEngine;

public class MenuViewCostumeIcon : MenuViewModeIconBase
{
    [SerializeField]
    protected MenuCommonIcon common_icon_;

    public AvatarEquipmentClass avatar_data_;

    public int cos_id_;

    public MenuViewCostumeIcon()
    {

    }

    public override void InitIcon (UserEquipParam data)
    {
    }

    /// <summary>
    /// Both lookups use chara_id, so the default of 0 reads character 0's data.
    /// </summary>
    public override void InitIcon (int id, int chara_id = 0)
    {
        data_system_ = GameSystem.instance.data_system;
        var body_data = data_system_.resources_data_system.GetCharacterAvatarDictionary(chara_id);
        // The dictionary indexer throws if the character has no body entry for id.
        avatar_data_ = body_data.body_data_dictionary[id];
        var user_data = data_system_.user_param.get_view_mode_avatar_data (chara_id);
        cos_id_ = id;
        
        common_icon_.SetIcon (id,false);

        if (user_data.body_id == avatar_data_.id) {
            SetIconActive(true);
        } else {
            SetIconActive(false);
        }
    }
}
