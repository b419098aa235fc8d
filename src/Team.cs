/*
 * Represents one party of four slots, each slot a costume and weapon pair from two parallel lists,
 * plus an optional summon. The properties answer validation questions about the party: list
 * lengths, pairing, a filled leader slot, emptiness, duplicate characters, and whether paired
 * items and the summon meet each other's requirements. Slot 0 is treated as the leader. Properties
 * that index slots 0 to 3 assume both lists hold four entries, which ValidLength reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebClient.Struct;

[Serializable]
public class Team{
    public WebClient.Struct.SummonData summon;
    public List<UserEquipParam> costumes;
    public List<UserEquipParam> weapons;

    public const int max_number_in_team = 4;

    /// <summary>
    /// The lists are stored as given, not copied, so later changes to the caller's lists show
    /// through this team.
    /// </summary>
    public Team(WebClient.Struct.SummonData summon,
                List<UserEquipParam> costumes,
                List<UserEquipParam> weapons)
    {
        this.summon = summon;
        this.costumes = costumes;
        this.weapons = weapons;
    }

    public bool ValidLength
    {
        get {
            return costumes.Count == weapons.Count && costumes.Count == Team.max_number_in_team;
        }
    }

    /// <summary>
    /// Null slots are skipped. The query is deferred, so it reads the lists as they are when it is
    /// enumerated, not when the property is read.
    /// </summary>
    private IEnumerable<long> ToInstance(IEnumerable<UserEquipParam> eq_list){
        return from eq in eq_list where eq != null select eq.instance_id;
    }
    /// <summary>
    /// Costume ids come before weapon ids. Empty slots contribute nothing, so an all-empty team
    /// yields an empty sequence.
    /// </summary>
    public IEnumerable<long> all_equip_instance_ids
    {
        get {
            return ToInstance(costumes).Concat(ToInstance(weapons));
        }
    }
    /// <summary>
    /// A slot fails when exactly one of its costume and weapon is set; a slot with both empty or
    /// both filled passes.
    /// </summary>
    public bool all_paired {
        get {
            for (var i = 0; i < Team.max_number_in_team; ++i) {
                if ((costumes[i] == null) != (weapons[i] == null)) {
                    return false;
                }
            }
            return true;
        }
    }
    public bool has_leader {
        get {
            return costumes[0] != null && weapons[0] != null;
        }
    }
    public bool all_empty {
        get {
            return costumes.All(eq => eq == null) && weapons.All(eq => eq == null);
        }
    }
    /// <summary>
    /// Compares the ids that Seven.GetCharacterId_Full returns for the filled costume slots. For
    /// example, ids 10, 12 and 10 give 3 entries but only 2 distinct ones, so the result is true.
    /// </summary>
    public bool has_same_character {
        get {
            var lis = from cos in costumes where cos != null select Seven.GetCharacterId_Full(cos.id);
            return !(lis.Count() == lis.Distinct().Count());
        }
    }
    /// <summary>
    /// With a summon, both leader pieces are checked first and the higher result is returned when
    /// either fails; this path reads slot 0 without a null check and so needs a leader.
    /// </summary>
    public RequirementTuple.PairableResult is_requirement_passed {
        get {
            if (summon != null) {
                var costume_pass = summon.IsPairableWith(costumes[0].id);
                var weapons_pass = summon.IsPairableWith(weapons[0].id);
                if (costume_pass != RequirementTuple.PairableResult.OK || weapons_pass != RequirementTuple.PairableResult.OK) {
                    return Utility.Max(costume_pass, weapons_pass);
                }
            }
            // For each filled slot the costume and weapon check each other, and the first slot
            // where either check fails gives the result.
            for (var i = 0; i < Team.max_number_in_team; ++i) {
                if (costumes[i] == null || weapons[i] == null) {
                    continue;
                }
                var c_req_pass = costumes[i].requirement.IsPairableWith(weapons[i].id);
                var w_req_pass = weapons[i].requirement.IsPairableWith(costumes[i].id);
                if (c_req_pass != RequirementTuple.PairableResult.OK || w_req_pass != RequirementTuple.PairableResult.OK){
                    return Utility.Max(c_req_pass, w_req_pass);
                }
            }
            return RequirementTuple.PairableResult.OK;
        }
    }
    /// <summary>
    /// Both helpers read through the GameSystem singleton on each access rather than holding a
    /// reference.
    /// </summary>
    DictionaryDataRequirement dict_requirement
    {
        get { return GameSystem.instance.data_system.dictionary_data_system.requirement; }
    }
    UserParam user_param
    {
        get { return GameSystem.instance.data_system.user_param; }
    }
}
