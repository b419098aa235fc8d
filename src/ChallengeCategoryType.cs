/// <summary>
/// Challenge tabs, numbered from 1 as the server numbers the categories (category 4 is shown under the event tab).
/// </summary>
public enum ChallengeCategoryType
{
	DAILY_TAB	= 1,	//!< デイリー
	EVENT_TAB	= 2,	//!< イベント
	MAIN_TAB	= 3,	//!< メイン(期限なし)
}
