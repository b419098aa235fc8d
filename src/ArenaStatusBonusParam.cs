using System.Collections.Generic;

/// 闘技場のステータスボーナス (the bonuses of a winning streak, one more a win)
[System.Serializable]
public class ArenaStatusBonusParam
{
	public List<BonusParameter> bonus_parameter = new List<BonusParameter>();	//!< 連勝数順のボーナス
}
