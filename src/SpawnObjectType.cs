/// <summary>
/// The prefabs of the home launcher (MenuLauncherManager's spawn list, in this order): the three button sizes and
/// the package icon.
/// </summary>
public enum SpawnObjectType
{
	Long,			//!< 長いボタン (1-4番目)
	Middle,			//!< 中くらいのボタン (5番目)
	Short,			//!< 短いボタン (6-9番目)
	Package,		//!< パッケージアイコン
}
