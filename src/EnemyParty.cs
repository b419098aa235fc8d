/*
 * Serializable data holder for one enemy group: an ID, a PvP flag, boss IDs, enemy ID, number,
 * level and attribute lists, drop lists and character parameters. [System.Serializable] lets Unity
 * save it inside other objects. Every list starts empty rather than null, so callers can add to it
 * without a null check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//■EnemyParty構造体
[System.Serializable]
public class EnemyParty
{
    public int id; //エネミー集団ID

    public bool pvp; //PVPパーティか

    public List<int> boss_id = new List<int>(); //ボスIDリスト

    public List<int> enemy_id_list = new List<int>(); //エネミーIDリスト
    public List<int> enemy_number_list = new List<int>(); //エネミー番号リスト
    public List<int> enemy_level_list = new List<int>(); //エネミーレベル

    public List<Attribute> enemy_attribute_list = new List<Attribute>(); //エネミー属性

    public List<int> drop_stone_list = new List<int>(); //ドロップ欠片リスト

    [SerializeField] public List<BattleParam.DropItem> drop_item_list = new List<BattleParam.DropItem>(); //ドロップアイテムリスト

    [SerializeField] public List<BattleParam.CharacterParam> EnemysParamList = new List<BattleParam.CharacterParam>(); //キャラクターのパラメーターリスト

}
