/*
 * Adds to AttackParamBase an enemy ID setting and a boss-entry sound name, shown with inspector
 * headers.
 */
using UnityEngine;

public class EnemyKindParam : AttackParamBase
{
    [Header("エネミーID の基準桁数")] public int enemy_id_;
    [Header("エネミーボス登場SE")] public string enemy_startboss_se_name_ = string.Empty;

}
