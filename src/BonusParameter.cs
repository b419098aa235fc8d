/// 闘技場のステータスボーナス
[System.Serializable]
public class BonusParameter
{
	public CHARACTER_PARAMETER	type;		//!< 対象ステータス
	/// <summary>
	/// num starts at 0, and type at its enum's zero value.
	/// </summary>
	public int					num = 0;	//!< ボーナス値
}
