/// <summary>
/// 連携攻撃のライン演出
/// </summary>
public class UnisonAttackLineController : BattleUIBase
{
}
