/// <summary>
/// The home launcher buttons, in the order of their slots (the server's launcher list is in this order).
/// </summary>
public enum LauncherButtonType
{
	Member,			//!< メンバー
	Gasha,			//!< ガチャ
	Memory,			//!< メモリア
	Arena,			//!< アリーナ
	Mission,		//!< ミッション
	Gift,			//!< プレゼント
	Challenge,		//!< チャレンジ
	Shop,			//!< ショップ
	Schedule,		//!< スケジュール
}
