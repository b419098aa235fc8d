/// <summary>
/// ストラテジーのアイテム一覧の種類 (what the speedrun item list window shows: the items got so far, or
/// the rewards).
/// </summary>
public enum ItemListWindowType
{
	NowGet,		//!< 獲得したアイテム
	Reward,		//!< 報酬
}
