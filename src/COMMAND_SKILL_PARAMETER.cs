/// <summary>
/// スキル威力が参照するステータス (cast from the server's param_id; ReferenceParamCalculation)
/// </summary>
public enum COMMAND_SKILL_PARAMETER
{
	kMAX_HP			= 1,	//!< 最大HP
	kHP,					//!< 現在HP
	kHP_DECREMENT,			//!< 減っているHP
	kATTACK,				//!< 攻撃力
	kDEFENSE,				//!< 防御力
	kSPEED,					//!< 速さ
	kWAITIME,				//!< 待機時間
	kWAITTIME_Turn,			//!< 戦闘の総待機時間
	kBEFORE_ORDER,			//!< 行動順(前から)
	kAFTER_ORDER,			//!< 行動順(後ろから)
	kDEAD_COUNT,			//!< 戦闘不能数
	kALIVE_COUNT,			//!< 生存数
}
