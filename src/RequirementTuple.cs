/*
 * Splits the requirement entries for one id into equipment ids and character ids, then answers
 * whether a given master id may be paired with it. Seven.GetDictionaryKind_Enum decides each id's
 * kind both when the lists are built and when a candidate is checked.
 */
using Linq = System.Linq;
using System.Collections.Generic;
using System.Linq;

public class RequirementTuple
{
    // default: ok
    public enum PairableResult
    {
        OK,
        InvalidCharacter,
        InvalidEquip,
    }

    public int require_master_id { get; private set; }

    private List<int> need_equips_ = new List<int>();

    private List<int> need_characters_ = new List<int>();

    public RequirementTuple(int require_master_id, List<WebClient.Struct.DicRequirement> data)
    {
        this.require_master_id = require_master_id;
        // Entries whose kind is not character get key true and go to need_equips_, character
        // entries get false; for example, ids of a weapon, a costume and a character give two
        // equips and one character.
        IEnumerable<Linq.IGrouping<bool, int>> grouping =
            data.GroupBy(
                dic => (Seven.GetDictionaryKind_Enum(dic.content_id_pair) != GameDefine.TYPE.ITEM_TYPE_CHARACTER),
                dic  => dic.content_id_pair);

        // At most two groups exist; a missing group leaves its list empty.
        foreach (Linq.IGrouping<bool, int> kind in grouping)
        {
            if (kind.Key) {
                need_equips_ = kind.ToList();
            } else {
                need_characters_ = kind.ToList();
            }
        }
    }

    public bool HasRequirement {
        get {
            return
                need_equips_.Any() ||
                need_characters_.Any();
        }
    }

    public bool HasEquipRequirement {
        get {
            return need_equips_.Any();
        }
    }

    public bool HasCharacterRequirement {
        get {
            return need_characters_.Any();
        }
    }

    public PairableResult IsPairableWith(int master_id)
    {
        // With no requirements, any id is OK without checking its kind.
        if (!need_equips_.Any() && !need_characters_.Any()) {
            return PairableResult.OK;
        }

        GameDefine.TYPE kind = Seven.GetDictionaryKind_Enum(master_id);
        switch (kind) {
            case GameDefine.TYPE.ITEM_TYPE_WEAPON:
                if (need_equips_.Any()) {
                    return need_equips_.Contains(master_id) ? PairableResult.OK : PairableResult.InvalidEquip;
                }
                return PairableResult.OK;
            // A costume passes if listed itself or if its character is listed; failing both, the
            // result reports equipment when any equipment is required, else character.
            case GameDefine.TYPE.ITEM_TYPE_COSTUME:
                if (need_equips_.Contains(master_id)) {
                    return PairableResult.OK;
                }
                int chara_id = Seven.GetCharacterId_Full(master_id);
                if (need_characters_.Contains(chara_id)) {
                    return PairableResult.OK;
                }
                if (need_equips_.Any()) {
                    return PairableResult.InvalidEquip;
                }
                return PairableResult.InvalidCharacter;
            case GameDefine.TYPE.ITEM_TYPE_CHARACTER:
                if (need_characters_.Any()) {
                    return need_characters_.Contains(master_id) ? PairableResult.OK : PairableResult.InvalidCharacter;
                }
                return PairableResult.OK;
            // Other kinds are logged but still allowed.
            default:
                UnityEngine.Debug.LogError("unsupported master id");
                return PairableResult.OK;
        }
    }

    public int First()
    {
        // Equipment ids come before character ids; 0 means no requirement.
        if (HasRequirement) {
            if (need_equips_.Any()) {
                return need_equips_.First();
            }
            return need_characters_.First();
        }
        return 0;
    }

    private DictionaryDataSystem dict_system
    {
        get
        {
            return GameSystem.instance.data_system.dictionary_data_system;
        }
    }
}
