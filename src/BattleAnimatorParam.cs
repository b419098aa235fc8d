/// <summary>
/// 戦闘のアニメーター設定 (held by BattleAnimatorParamObj)
/// </summary>
[System.Serializable]
public class BattleAnimatorParam
{
}
