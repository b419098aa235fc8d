/*
 * Adds a SelectWindowMode field to MenuSelectIconUnit recording this unit's use.
 */
using UnityEngine;


/// <summary>
/// パーティのアイコンタップしたときに入れ替えを行うウィンドウのフレンド、ギルド、プレゼントボックスのアイコンのタップしたときの挙動
/// </summary>
public class MenuSelectPartyUnit : MenuSelectIconUnit
{
    public SelectWindowMode type;       // どの用途で使われているか

}
