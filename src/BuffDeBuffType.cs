/// <summary>
/// コンディションのバフ、デバフ区分
/// </summary>
public enum BuffDeBuffType
{
	NONE,	//!< なし
	BUFF,	//!< バフ
	DEBUFF,	//!< デバフ
	OTHER,	//!< その他
}
