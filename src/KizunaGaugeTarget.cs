/// <summary>
/// 絆ゲージの陣営 (also the index of BattleDataSystem.kizuna_gauge: 0 player, 1 enemy)
/// </summary>
public enum KizunaGaugeTarget
{
	kPLAYER,	//!< プレイヤー側
	kENEMY,		//!< 敵側
}
