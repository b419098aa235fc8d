/// <summary>
/// 画質設定 (the option plate's index; a new save starts High)
/// </summary>
public enum ImageQuality
{
	High,		//!< 高
	Medium,		//!< 中
	Low,		//!< 低
}
