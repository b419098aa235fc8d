/// <summary>
/// Order of the challenge list.
/// </summary>
public enum ChallengeSortType
{
	Category,	//!< カテゴリ順
}
