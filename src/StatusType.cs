/// <summary>
/// スキル威力配列の添字
/// </summary>
public enum StatusType
{
	hp,		//!< HP
}
