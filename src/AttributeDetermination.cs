/*
 * Picks which living character an attack should target, and rates how an attack attribute fares
 * against a target's defense attribute. GetBestAdvantageAttackTarget orders the living candidates
 * by hit points. It then asks GetAdvantage about each one in that order and stops at the first the
 * attack is strong against, otherwise falling back to the weakest living candidate. GetAdvantage
 * keeps no state and can be called on its own.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AttributeDetermination 
{
    /// <summary>
    /// 攻撃属性から有利なターゲットを求める
    /// </summary>
    /// <returns>The advantage attack target.</returns>
    /// <param name="chara_param">Attacker.</param>
    /// <param name="attack_attribute">Attack attribute.</param>
    /// <param name="chara_list">Target candidates.</param>
    public CharacterControl GetBestAdvantageAttackTarget( BattleParam.CharacterParam chara_param, Attribute attack_attribute, List<CharacterControl> chara_list )
    {
        // Copies the list so that dropping dead characters (hp of zero or less) leaves the
        // caller's list untouched.
        List<CharacterControl> alive_list = new List<CharacterControl>(chara_list);
		alive_list.RemoveAll( item => item.CharaParam.hp_ <= 0 );

        // 体力が最も少ないキャラを見つける,もし同じhpだと載った枚数が少ない方へ
        Dictionary<CharacterControl, int> list_index_dic = new Dictionary<CharacterControl, int>();
        // Records each character's position before sorting, so the sort can break hp ties by that
        // position.
        int index = 0;
        foreach( var one_chara in alive_list )
        {
            list_index_dic.Add( one_chara, index++ );
        }
        // List.Sort is not stable, so equal hp falls back to the recorded position: hp 30, 10, 10
        // at positions 0, 1, 2 sorts to positions 1, 2, 0.
        alive_list.Sort( (a,b) =>
        {
            int value = a.CharaParam.hp_ - b.CharaParam.hp_;
            return value != 0 ? value : list_index_dic[a] - list_index_dic[b];
        });

        List<CharacterControl> attribute_none_list = new List<CharacterControl>();
        // 弱点属性を見つける
        foreach( var one_chara in alive_list )
        {
            // Because the list is sorted, the first Advantageous hit is the lowest-hp target the
            // attack is strong against; a Fire attack picks the weakest Wind-defense character.
            AttributeAdvantage advantage = GetAdvantage( chara_param.kind_, attack_attribute, one_chara.CharaParam );
            if (advantage == AttributeAdvantage.Advantageous)
            {
                return one_chara;
            }
            else if (advantage == AttributeAdvantage.Apposition)
            {
                attribute_none_list.Add(one_chara);
            }
        }

        // いない場合はいかなる属性など関係なく体力が最も低いキャラ
        foreach( var one_chara in alive_list )
        {
            return one_chara;
        }

        attribute_none_list.Clear();
        return alive_list[0];
    }

    /// <summary>
    /// 直接的属性優劣を求める
    /// </summary>
    /// <returns>AttributeAdvantage返却</returns>
    /// <param name="attacker_kind">AttackerKind.</param>
    /// <param name="attack_attribute">Attack attribute.</param>
    /// <param name="target">Target.</param>
    public AttributeAdvantage GetAdvantage( CharacterKind attacker_kind, Attribute attack_attribute, BattleParam.CharacterParam target )
    {
        // Starts as neutral, so any pairing not matched below stays Apposition, including attack
        // attributes outside the five cases.
        AttributeAdvantage advantage = AttributeAdvantage.Apposition;

        switch (attack_attribute)
        {
            // Fire, Water and Wind form a cycle where Fire beats Wind, Water beats Fire and Wind
            // beats Water, and each reversed pairing is a Disadvantage.
            case Attribute.Fire:
                if( target.attribute_defense_ == Attribute.Water )
                {
                    advantage = AttributeAdvantage.Disadvantage;
                }
                else if( target.attribute_defense_ == Attribute.Wind )
                {
                    advantage = AttributeAdvantage.Advantageous;
                }
                break;
            case Attribute.Water:
                if( target.attribute_defense_ == Attribute.Wind )
                {
                    advantage = AttributeAdvantage.Disadvantage;
                }
                else if( target.attribute_defense_ == Attribute.Fire )
                {
                    advantage = AttributeAdvantage.Advantageous;
                }
                break;
            case Attribute.Wind:
                if( target.attribute_defense_ == Attribute.Fire )
                {
                    advantage = AttributeAdvantage.Disadvantage;
                }
                else if( target.attribute_defense_ == Attribute.Water )
                {
                    advantage = AttributeAdvantage.Advantageous;
                }
                break;
            // Shine and Dark are each strong against the other and never yield Disadvantage.
            case Attribute.Shine:
                if( target.attribute_defense_ == Attribute.Dark )
                {
                    // Compares by enum order: a target kind at or below Kind2, hit by an attacker
                    // whose kind lies between AttackerDown and DebuffSupporter inclusive, gets
                    // neutral instead of advantage.
                    if(target.kind_<= CharacterKind.Kind2 && CharacterKind.AttackerDown <=attacker_kind&&attacker_kind<=CharacterKind.DebuffSupporter)
                    {
                        advantage = AttributeAdvantage.Apposition;
                    }
                    else
                    {
                        advantage = AttributeAdvantage.Advantageous;
                    }
                }
                break;
            case Attribute.Dark:
                if( target.attribute_defense_ == Attribute.Shine )
                {
                    if (target.kind_ <= CharacterKind.Kind2 && CharacterKind.AttackerDown <= attacker_kind && attacker_kind <= CharacterKind.DebuffSupporter)
                    {
                        advantage = AttributeAdvantage.Apposition;
                    }
                    else
                    {
                        advantage = AttributeAdvantage.Advantageous;
                    }
                }
                break;
            default:
                break;
        }
        return advantage;
    }
}
