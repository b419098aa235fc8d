/// <summary>
/// スキルの対象
/// The order matters: up to CurrentSide a skill aims at one's own side (up to CurrentTarget at
/// oneself or one ally), above it at the other side or everyone (BattleStateManager,
/// SkillCameraChanger).
/// </summary>
public enum MotionTarget
{
	Myself,				//!< 自分
	CurrentTarget,		//!< 味方一人
	CurrentSide,		//!< 味方全体
	Target,				//!< 敵一人
	DifferentSide,		//!< 敵全体
	DifferentRandom,	//!< 敵ランダム
	SecondaryEffect,	//!< 敵への追加効果
	All,				//!< 敵味方全体
	None,				//!< なし
}
