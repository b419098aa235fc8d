/// <summary>
/// 敵の絆ゲージ (arena)
/// </summary>
public class KizunaGaugeControllerEnemy : KizunaGaugeController
{
	protected override KizunaGaugeTarget gauge_target
	{
		get { return KizunaGaugeTarget.kENEMY; }
	}
}
