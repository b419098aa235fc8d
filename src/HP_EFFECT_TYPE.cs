/// <summary>
/// スキルのHP変化タイプ (cast from the server's hp_effect_type; numbered as GameDefine.CHANGE_HP_TYPE)
/// </summary>
public enum HP_EFFECT_TYPE
{
	kFIXED_HITPOINT		= 1,	//!< 固定値
	kFIXED_STATUS		= 2,	//!< パラメータ加算
	kDRAIN_HITPOINT		= 3,	//!< ドレイン
	kSUICIDE			= 6,	//!< 自壊
}
