/// <summary>
/// How a fragment sale list fills its grid.
/// </summary>
public enum SaleKind
{
	Shop,	//!< 通常
	Gem,	//!< ジェム
}
