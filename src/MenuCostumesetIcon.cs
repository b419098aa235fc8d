/*
 * Costume-set variant of MenuViewCostumeIcon that replaces the base InitIcon, logs the id and
 * passes true rather than false to common_icon_.SetIcon.
 */
using UnityEngine;

public class MenuCostumesetIcon : MenuViewCostumeIcon {

    public MenuCostumesetIcon()
    {

    }

    public override void InitIcon (int id, int chara_id = 0)
    {
        data_system_ = GameSystem.instance.data_system;
        var body_data = data_system_.resources_data_system.GetCharacterAvatarDictionary(chara_id);
        UnityEngine.Debug.Log ("MenuViewCostumeIcon"+id);
        avatar_data_ = body_data.body_data_dictionary[id];
        cos_id_ = id;
        var user_data = data_system_.user_param.get_view_mode_avatar_data (chara_id);
        common_icon_.SetIcon (id,true);

        // Marked selected only when the character's saved body_id equals this costume's avatar id.
        if (user_data.body_id == avatar_data_.id) {
            SetIconActive(true);
        } else {
            SetIconActive(false);
        }
    }
}
