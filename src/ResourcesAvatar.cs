/*
 * Holds one character's avatar setup as a Unity asset. The asset has four equipment lists edited
 * in the inspector (body, face, hair, accessory), a height class, a character number and reactions
 * per costume category. LoadAvatarData turns the four lists into id-keyed dictionaries of
 * AvatarEquipmentClass and empties the lists. GetCharacterReaction looks up the reaction that
 * matches a given costume category.
 */
using UnityEngine;
using System.Collections.Generic;
[CreateAssetMenu(fileName = "ResourcesAvatar", menuName = "ScriptableObject/ResourcesAvatar")]
public class ResourcesAvatar : ScriptableObject
{
    /// <summary>
    /// Each entry pairs a reaction with a costume category; GetCharacterReaction searches this list
    /// by category.
    /// </summary>
    [SerializeField]
    private List<CharacterReactionCategory> reaction_list_ = new List<CharacterReactionCategory>();

    [SerializeField]
    public List<AvatarEquipment> body_data_list = new List<AvatarEquipment>();
    [SerializeField]
    public List<AvatarEquipment> face_data_list = new List<AvatarEquipment>();
    [SerializeField]
    public List<AvatarEquipment> hair_data_list = new List<AvatarEquipment>();
    [SerializeField]
    public List<AvatarEquipment> accessory_data_list = new List<AvatarEquipment>();

    /// <summary>
    /// モデルの高さ.
    /// </summary>
    public enum ModelType
    {
        /// <summary>
        /// 低.
        /// </summary>
        kLow = 0,
        /// <summary>
        /// 中.
        /// </summary>
        kMiddle,
        /// <summary>
        /// 高.
        /// </summary>
        kHight,
    };

    public ModelType height_type = ModelType.kLow;

    /// <summary>
    /// キャラクター番号.
    /// </summary>
    public int character_id = 0;

    /// <summary>
    /// 読み込みようのデータ
    /// </summary>
    public Dictionary<int, AvatarEquipmentClass> body_data_dictionary = new Dictionary<int, AvatarEquipmentClass>();
    /// <summary>
    /// Filled only by LoadAvatarData; each dictionary is keyed by AvatarEquipment.id from the
    /// matching inspector list.
    /// </summary>
    public Dictionary<int, AvatarEquipmentClass> face_data_dictionary = new Dictionary<int, AvatarEquipmentClass>();
    public Dictionary<int, AvatarEquipmentClass> hair_data_list_data_dictionary = new Dictionary<int, AvatarEquipmentClass>();
    public Dictionary<int, AvatarEquipmentClass> accessory_data_list_data_dictionary = new Dictionary<int, AvatarEquipmentClass>();


    /// <summary>
    /// さっきの状態
    /// </summary>
    [System.Serializable]
    class CharacterReactionCategory
    {
        public CharacterReaction reaction_;   //状態変更時のマテリアルリアクション
        public CostumeCategory category_ = CostumeCategory.General; //状態.
    }
    /// <summary>
    /// さっきの状態を取得.
    /// </summary>
    public CharacterReaction GetCharacterReaction(CostumeCategory category)
    {
        // Returns the reaction of the first entry whose category equals the argument; a matching
        // entry must exist, because Find yields null when none matches and reading reaction_ then
        // throws.
        return reaction_list_.Find((CharacterReactionCategory item) =>
          {
              return (item.category_ == category);
          }
        ).reaction_;
    }

    /// <summary>
    /// データを展開する.
    /// </summary>
    public void LoadAvatarData()
    {
        //一旦データをクリアする.
        body_data_dictionary.Clear();
        // Clearing first lets a reload replace the dictionaries instead of adding to them.
        face_data_dictionary.Clear();
        accessory_data_list_data_dictionary.Clear();
        hair_data_list_data_dictionary.Clear();
        //ディクショナリ構造に変換。値の変更がを受け取るように。
        foreach (var input in this.body_data_list)
        {
            if (input == null)
            {
                Debug.LogError(this.name + " の body_data_list にnullが入ってるよ");
                continue;
            }
            // Dictionary.Add throws ArgumentException if two entries share an id, so ids must be
            // unique within each list.
            this.body_data_dictionary.Add(input.id, new AvatarEquipmentClass(input));
        }
        // The source list is emptied after conversion, so a second call on the same instance
        // clears the dictionaries and finds nothing left to add.
        this.body_data_list.Clear();
        foreach (var input in this.face_data_list)
        {
            if (input == null)
            {
                Debug.LogError(this.name + " の face_data_list にnullが入ってるよ");
                continue;
            }
            this.face_data_dictionary.Add(input.id, new AvatarEquipmentClass(input));
        }
        this.face_data_list.Clear();
        foreach (var input in this.hair_data_list)
        {
            if (input == null)
            {
                Debug.LogError(this.name + " の hair_data_list にnullが入ってるよ");
                continue;
            }
            this.hair_data_list_data_dictionary.Add(input.id, new AvatarEquipmentClass(input));
        }
        this.hair_data_list.Clear();
        foreach (var input in this.accessory_data_list)
        {
            if (input == null)
            {
                Debug.LogError(this.name + " の accessory_data_list にnullが入ってるよ");
                continue;
            }
            this.accessory_data_list_data_dictionary.Add(input.id, new AvatarEquipmentClass(input));
        }
        this.accessory_data_list.Clear();
    }
}
