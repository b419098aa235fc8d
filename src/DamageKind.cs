/// <summary>
/// ダメージの書き文字の種類 (flags)
/// </summary>
[System.Flags]
public enum DamageKind
{
	M_Strike	= 1,	//!< 打撃
}
