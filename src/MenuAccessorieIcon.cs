/*
 * Icon for one accessory in the view-mode menu, marked as selected when the chosen character's
 * avatar lists that accessory id.
 */
using UnityEngine;

public class MenuAccessorieIcon : MenuViewModeIconBase {

    [SerializeField]
    protected GameObject icon_obj_;

    [SerializeField]
    protected GameObject text_obj_;

    public int avatar_id_;
    public AvatarEquipmentClass avatar_data_;

    public MenuAccessorieIcon ()
    {

    }

    public override void InitIcon (UserEquipParam data)
    {
        base.InitIcon (data);
        data_system_ = GameSystem.instance.data_system;

        // This path always reads avatar dictionary 1 and takes data.id from its hair data; a
        // missing key throws from the dictionary indexer.
        var body_data = data_system_.resources_data_system.GetCharacterAvatarDictionary(1);
        avatar_data_ = body_data.hair_data_list_data_dictionary[data.id];
        SetIcon(avatar_data_.id, false);
    }

    public override void InitIcon (int id, int chara_id = 0)
    {
        avatar_id_ = id;

        // Ids of zero or below show the text and backing objects instead of an icon sprite.
        if (id <= 0) {
            text_obj_.SetActive (true);
            back_.SetActive (true);
        } else {
            text_obj_.SetActive (false);
            back_.SetActive (false);
            SetIcon (id, false);
        }

        if (CheckEquipment (id, chara_id)) {
            SetIconActive (true);
        } else {
            SetIconActive (false);
        }
    }

    /// <summary>
    /// Linear scan of accessories_id_list; chara_id 0 is passed through unchanged to
    /// get_view_mode_avatar_data.
    /// </summary>
    private bool CheckEquipment(int id, int chara_id = 0)
    {
        AvatarParam data = data_system_.user_param.get_view_mode_avatar_data (chara_id);

        foreach (int acces_id in data.accessories_id_list) {
            if (id == acces_id) {
                return true;
            }
        }

        return false;
    }
}
