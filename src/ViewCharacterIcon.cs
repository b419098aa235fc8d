/*
 * Icon for one character in view mode, built from the character dictionary and marked selected
 * while that character is active in change_character_.
 */
using UnityEngine;

public class ViewCharacterIcon : MenuViewModeIconBase
{
    private CharacterViewMain main_;

	private DictionaryCharacter chara_data;
	/// <summary>
	/// Read-only access to the entry loaded by either InitIcon overload.
	/// </summary>
	public DictionaryCharacter data_{ get { return chara_data; } }

    public ViewCharacterIcon ()
    {
    }

    public void InitIcon (UserCharacterParam data)
    {
        data_system_ = GameSystem.instance.data_system;
        chara_data = data_system_.dictionary_data_system.GetCharacterDictionary (data.character_id);
        SetIcon (chara_data.id,false);
    }

    public override void InitIcon (int id, int chara_id = 0)
    {
        if(main_==null)main_= GameObject.Find ("CharacterViewMain").GetComponent<CharacterViewMain> ();
        data_system_ = GameSystem.instance.data_system;
        chara_data = data_system_.dictionary_data_system.GetCharacterDictionary (id);
        SetIcon(chara_data.id,false);
        SetIconActive(false);
        // The id must be a key in chara_active_dictionary_, or the indexer throws.
        if (main_.change_character_.chara_active_dictionary_[id]) {
            SetIconActive (true);
        }
    }
}
