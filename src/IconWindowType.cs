/// <summary>
/// アイコンウインドウの種類: what an icon window lists besides the memoria themselves.
/// </summary>
public enum IconWindowType
{
	Normal,		//!< 通常
	Memoria,	//!< 魔法石も並べる
	Skill,		//!< スキル強化の素材
}
