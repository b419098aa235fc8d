/// <summary>
/// 軸 (flags: an animation may move along several)
/// </summary>
[System.Flags]
public enum Axises
{
	X	= 1 << 0,	//!< X軸
	Y	= 1 << 1,	//!< Y軸
	Z	= 1 << 2,	//!< Z軸
}
