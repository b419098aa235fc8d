/// <summary>
/// エフェクト発生の基点
/// </summary>
public enum EffectOrigin
{
	Myself,			//!< 自分
	Target,			//!< 対象
	World,			//!< ワールド
	BattleCamera,	//!< バトルカメラ
}
