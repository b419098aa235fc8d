/*
 * Character icon. It looks up the character's dictionary entry through GameSystem's data system,
 * keeps it in chara_data, and shows it by calling SetIcon with the entry's id and false.
 */
using UnityEngine;

public class MenuCharacterIcon : MenuCharacterIconBase
{

    public DictionaryCharacter chara_data;

    public DictionaryCharacter data_
    {
        get { return chara_data; }
    }


    //初期化用
    public void InitIcon(UserCharacterParam data)
    {
        data_system_ = GameSystem.instance.data_system;

        // The user record is reduced to its character_id for the lookup.
        chara_data = data_system_.dictionary_data_system.GetCharacterDictionary(data.character_id);

        SetIcon(chara_data.id, false);


    }
    public override void InitIcon(int id, int chara_id = 0)
    {
        data_system_ = GameSystem.instance.data_system;

        chara_data = data_system_.dictionary_data_system.GetCharacterDictionary(id);
        SetIcon(chara_data.id, false);
    }

}
