/// <summary>
/// Which shop a sale list or shop window is opened as.
/// </summary>
public enum ShopKind
{
	Full,			//!< ショップ画面(タブ付き)
	Simple,			//!< 他画面から開く簡易ショップ
	Lua,			//!< スクリプトから開くショップ
	Gem,			//!< ジェム購入
	Restriction,	//!< 購入制限付き
	Home,			//!< ホームのパッケージ
	HARD,			//!< ボタン制限なし
}
