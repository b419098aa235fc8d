/// <summary>
/// コンディション付与の判定結果
/// MISS is 0: AbilityController treats a result of 0 as not landed.
/// </summary>
public enum BuffDebuffDetection
{
	MISS,	//!< 失敗
	HIT,	//!< 成功
	GUARD,	//!< 抵抗された
	NONE,	//!< 判定なし
}
