/// <summary>
/// UIの配置位置 (the index of the anchor arrays, in reading order)
/// </summary>
public enum Anchor
{
	TopLeft,		//!< 左上
	Top,			//!< 上
	TopRight,		//!< 右上
	CentorLeft,		//!< 左
	Centor,			//!< 中央
	CentorRight,	//!< 右
	BottomLeft,		//!< 左下
	Bottom,			//!< 下
	BottomRight,	//!< 右下
}
