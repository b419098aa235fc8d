/*
 * Supplies the number a skill's power is scaled by, chosen by the skill parameter's kind. The
 * target setting is first resolved into a list of characters: the acting character, the targeted
 * one, the actor's side or the opposing side. get_parameter then sums the chosen stat, wait time
 * or turn-order position over that list, or reads a battle-wide count instead. Side lists come
 * through the acting character's manager, while turn order, total wait time and the dead and alive
 * lists are read through the target character's manager. Kinds not handled by the switch yield 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReferenceParamCalculation
{
    public float get_parameter(CharacterControl action_character, CharacterControl target_character, BattleParam.SkillPowerParameterBase param_base)
    {
        int parameter = 0;
        // The list is built for every kind, including those that ignore it, such as total wait
        // time and the dead and alive counts.
        List<CharacterControl> parameter_character = get_target_character(action_character, target_character, param_base.target_);
        // The manager and the time-line controller are read through target_character even when the
        // target setting is Myself, so a target must always be supplied.
        BattleStateManager manager = target_character.GetManager;
        TimeLineController time_controller = target_character.GetManager.battle_main.battle_system_control.time_line_controller;
        switch (param_base.player_attack_kind_)
        {
            case COMMAND_SKILL_PARAMETER.kMAX_HP:
                for (int param = 0; param < parameter_character.Count; param++)
                {
                    parameter += parameter_character[param].CharaParam.max_hp_;
                }
                break;
            case COMMAND_SKILL_PARAMETER.kHP:
                for (int param = 0; param < parameter_character.Count; param++)
                {
                    parameter += parameter_character[param].CharaParam.hp_;
                }
                break;
            case COMMAND_SKILL_PARAMETER.kHP_DECREMENT:
                for (int param = 0; param < parameter_character.Count; param++)
                {
                    int max_hp = parameter_character[param].CharaParam.max_hp_;
                    int hp = parameter_character[param].CharaParam.hp_;
                    // This adds missing HP: max 500 with HP 320 adds 180.
                    int decrement_hp = max_hp - hp;
                    parameter += decrement_hp;
                }
                break;
            case COMMAND_SKILL_PARAMETER.kATTACK:
                for (int param = 0; param < parameter_character.Count; param++)
                {
                    parameter += parameter_character[param].CharaParam.attack_;
                }
                break;
            case COMMAND_SKILL_PARAMETER.kDEFENSE:
                for (int param = 0; param < parameter_character.Count; param++)
                {
                    parameter += parameter_character[param].CharaParam.defense_;
                }
                break;
            case COMMAND_SKILL_PARAMETER.kSPEED:
                for (int param = 0; param < parameter_character.Count; param++)
                {
                    parameter += parameter_character[param].CharaParam.speed_;
                }
                break;
            case COMMAND_SKILL_PARAMETER.kWAITIME:
                for (int param = 0; param < parameter_character.Count; param++)
                {
                    parameter += parameter_character[param].order_control.wait_time;
                }
                break;
            case COMMAND_SKILL_PARAMETER.kWAITTIME_Turn:
                // This uses the battle-wide total wait time and ignores the resolved characters.
                parameter = manager.battle_main.battle_system_control.battle_result_controller.total_wait_time;
                break;
            case COMMAND_SKILL_PARAMETER.kBEFORE_ORDER:
                for (int param = 0; param < parameter_character.Count; param++)
                {
                    // Each resolved character adds its zero-based position in the turn order, so
                    // the one at the head adds 0. For example, characters at positions 1 and 3
                    // give 4, and a character absent from the order adds nothing.
                    for (int ii = 0; ii < time_controller.order_control_list.Count; ii++)
                    {
                        if(parameter_character[param] == time_controller.order_control_list[ii].character_control)
                        {
                            parameter += ii;
                        }
                    }
                }
                break;
            // Walks the list from the back and adds the index counted from the back, so the last
            // in line adds 0.
            case COMMAND_SKILL_PARAMETER.kAFTER_ORDER:
                for (int param = 0; param < parameter_character.Count; param++)
                {
                    for(int ii = time_controller.order_control_list.Count - 1; ii >= 0; ii--)
                    {
                        if (parameter_character[param] == time_controller.order_control_list[ii].character_control)
                        {
                            // For example, with five entries in the order, a character at index 1
                            // adds 5 - 1 - 1 = 3.
                            parameter += time_controller.order_control_list.Count - 1 - ii;
                        }
                    }
                }
                    break;
            case COMMAND_SKILL_PARAMETER.kDEAD_COUNT:
                // Only the side targets are handled here, and Myself or Target leave the result at
                // 0. Any actor that is not kPlayer is treated as belonging to the enemy side.
                if(param_base.target_ == COMMAND_SKILL_PARAMETER_TARGET.CurrentSide){
                    if (action_character.SimpleKind() == CharacterSimpleKind.kPlayer)
                    {
                        parameter = manager.dead_player_list.Count;
                    }
                    else
                    {
                        parameter = manager.dead_enemy_list.Count;
                    }
                }else if (param_base.target_ == COMMAND_SKILL_PARAMETER_TARGET.DifferentSide)
                {
                    if (action_character.SimpleKind() == CharacterSimpleKind.kPlayer)
                    {
                        parameter = manager.dead_enemy_list.Count;
                    }
                    else
                    {
                        parameter = manager.dead_player_list.Count;
                    }
                }
                break;
            // This counts the sizes of the player and enemy lists rather than the resolved
            // characters, with the same side rules as the dead count.
            case COMMAND_SKILL_PARAMETER.kALIVE_COUNT:
                if (param_base.target_ == COMMAND_SKILL_PARAMETER_TARGET.CurrentSide)
                {
                    if (action_character.SimpleKind() == CharacterSimpleKind.kPlayer)
                    {
                        parameter = manager.player_list.Count;
                    }
                    else
                    {
                        parameter = manager.enemy_list.Count;
                    }
                }else if (param_base.target_ == COMMAND_SKILL_PARAMETER_TARGET.DifferentSide)
                {
                    if (action_character.SimpleKind() == CharacterSimpleKind.kPlayer)
                    {
                        parameter = manager.enemy_list.Count;
                    }
                    else
                    {
                        parameter = manager.player_list.Count;
                    }
                }
                break;
        }
        // The int sum is widened to float on return.
        return parameter;
    }

    /// <summary>
    /// This resolves the target setting into a new list, so callers can use the result without
    /// touching the manager's own lists.
    /// </summary>
    private List<CharacterControl> get_target_character(CharacterControl action_character, CharacterControl target_character, COMMAND_SKILL_PARAMETER_TARGET target)
    {
        List<CharacterControl> panel = new List<CharacterControl>();
        CharacterSimpleKind kind = CharacterSimpleKind.kNone;
        List<CharacterControl> character_list = new List<CharacterControl>();
        switch (target)
        {
            case COMMAND_SKILL_PARAMETER_TARGET.Myself:
                panel.Add(action_character);
                break;
            case COMMAND_SKILL_PARAMETER_TARGET.Target:
                panel.Add(target_character);
                break;
            case COMMAND_SKILL_PARAMETER_TARGET.CurrentSide:
                kind = action_character.SimpleKind();
                // Actors of any kind other than kPlayer or kEnemy leave character_list empty,
                // which produces an empty result and a sum of 0.
                if (kind == CharacterSimpleKind.kPlayer)
                {
                    character_list = action_character.GetManager.player_list;
                }
                else if (kind == CharacterSimpleKind.kEnemy)
                {
                    character_list = action_character.GetManager.enemy_list;
                }
                // The entries are copied one by one, so the returned list is separate from the
                // manager's list.
                for (int i = 0; i < character_list.Count; i++)
                {
                    panel.Add(character_list[i]);
                }
                break;
            case COMMAND_SKILL_PARAMETER_TARGET.DifferentSide:
                kind = action_character.SimpleKind();
                if (kind == CharacterSimpleKind.kPlayer)
                {
                    character_list = action_character.GetManager.enemy_list;
                }
                else if (kind == CharacterSimpleKind.kEnemy)
                {
                    character_list = action_character.GetManager.player_list;
                }
                for (int i = 0; i < character_list.Count; i++)
                {
                    panel.Add(character_list[i]);
                }
                break;
        }
        return panel;
    }
}
