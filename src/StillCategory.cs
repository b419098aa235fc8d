/// <summary>
/// アルバムのカテゴリー: one album tab each, numbered from 1 as the tabs are (StillData.still_type_).
/// </summary>
public enum StillCategory
{
	NORMAL		= 1,	//!< ストーリー
	ARCHIVE		= 2,	//!< アーカイブ
	CHARACARD	= 3,	//!< キャラカード
}
