/// <summary>
/// コンディションの用途 (cast from the server's action number)
/// </summary>
public enum UsePurposeType
{
	Non,					//!< なし
	Add,					//!< 付与
	Remove,					//!< 解除
	bad_status_effective,	//!< 状態異常特攻
}
