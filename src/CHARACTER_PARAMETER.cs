/// <summary>
/// キャラクターのステータス (the status a bonus raises). kNONE is no status; ResourcesDataSystem keeps
/// only the bonuses from ValueType.kAdd (1) up.
/// </summary>
public enum CHARACTER_PARAMETER
{
	kNONE,				//!< なし
	kMAXHP,				//!< 最大HP
	kATTACK,			//!< 攻撃力
	kDEFENSE,			//!< 防御力
	kSPEED,				//!< 素早さ
	kCRITICAL_RATE,		//!< クリティカル率
	kCRITICAL_POWER,	//!< クリティカルダメージ
	kGUARD_RATE,		//!< ガード率
	kPENETRATION,		//!< 貫通
}
