/// <summary>
/// 同じコンディションを重ねた時の扱い
/// </summary>
public enum ConditionAddType
{
	/// <summary>
	/// Value 0, so an unset field of this type adds nothing.
	/// </summary>
	NONE,			//!< 付与しない
	NOT_ADD,		//!< 既にあれば付与しない
	NEW_ADD,		//!< 上書き
	DUPLICATE_ADD,	//!< 重複付与
}
