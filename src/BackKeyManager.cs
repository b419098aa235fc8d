/// <summary>
/// Depths that the title passes to its fades: the default, and the highest depth below the loading screens (whose
/// fades sit at 500 and above), so that a loading screen shown after the title still covers it.
/// </summary>
public class BackKeyManager
{
	public static class PRIORITY
	{
		public const int DEFAULT				= 0;		//!< 通常
		public const int UNLOADING_IMAGE_MAX	= 499;		//!< ロード画面以外の最大
	}
}
