/// <summary>
/// NEWアイコンの動き
/// </summary>
public enum NewIconPattern
{
	Up,		//!< 上
	Down,	//!< 下
}
