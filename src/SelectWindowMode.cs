/// <summary>
/// 選択ウィンドウの種類 (also the index of a window's item roots; Weapon 0 and Costume 1)
/// </summary>
public enum SelectWindowMode
{
	Weapon,			//!< 武器
	Costume,		//!< コスチューム
	Summon,			//!< 召喚獣
	Accessorie,		//!< アクセサリ
	Back,			//!< 背中
	HeadParts,		//!< 頭パーツ
	CostumeSet,		//!< コスチュームセット
	Emotion,		//!< 表情
	Pose,			//!< ポーズ
	Effect,			//!< エフェクト
}
