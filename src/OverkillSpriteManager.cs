/// <summary>
/// オーバーキルの表示
/// </summary>
public class OverkillSpriteManager : BattleUIBase
{
}
