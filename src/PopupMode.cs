/// <summary>
/// ポップアップの種類 (also the index of PopupSystem's popup prefabs)
/// </summary>
public enum PopupMode
{
	Normal,			//!< OKボタン
	Select,			//!< はい・いいえ
	Error,			//!< エラー
	ErrorSelect,	//!< エラー(はい・いいえ)
	NoButton,		//!< ボタンなし
	CloseButton,	//!< 閉じるボタン
}
