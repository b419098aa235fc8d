/// <summary>
/// 立ち絵: the figure sheets' types (FigureModel.setType), numbered from 0.
/// </summary>
public static class Figure
{
	public enum FigureAnim
	{
		NUM = 6,	//!< 種類の数 (types 0 to 5)
	}
}
