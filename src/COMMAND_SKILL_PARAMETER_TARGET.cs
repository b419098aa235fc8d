/// <summary>
/// スキル威力が参照するキャラ (cast from the server's param_target)
/// </summary>
public enum COMMAND_SKILL_PARAMETER_TARGET
{
	Myself			= 1,	//!< 自分
	Target,					//!< 対象
	CurrentSide,			//!< 味方側
	DifferentSide,			//!< 敵側
}
