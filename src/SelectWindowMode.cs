/// <summary>
/// 選択ウィンドウの種類 (also the index of a window's item roots; Costume 0 and Weapon 1)
/// </summary>
public enum SelectWindowMode
{
	Costume,		//!< コスチューム
	Weapon,			//!< 武器
	Summon,			//!< 召喚獣
	Accessorie,		//!< アクセサリ
	Back,			//!< 背中
	HeadParts,		//!< 頭パーツ
	CostumeSet,		//!< コスチュームセット
	Emotion,		//!< 表情
	Pose,			//!< ポーズ
	Effect,			//!< エフェクト
}
