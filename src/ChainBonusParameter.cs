using System.Collections.Generic;

/// <summary>
/// チェインボーナスの抽選パラメータ (one bonus of DictionaryChainBonusPackage)
/// </summary>
[System.Serializable]
public class ChainBonusParameter
{
	/// <summary>
	/// 抽選条件
	/// </summary>
	[System.Serializable]
	public class Lottery
	{
		public BattleChainBonusController.CHAIN_BONUS_CONDITION	conditions;			//!< 条件
		public int												conditions_power;	//!< 条件の値
		public BattleChainBonusController.CHAIN_BONUS_PURPOSE	use_purpose;		//!< 比較方法
	}

	public int				bonus_id	= 0;					//!< ボーナスID
	/// <summary>
	/// A draw weight, e.g. priorities 3 and 1 give chances of 3/4 and 1/4.
	/// </summary>
	public int				priority	= 0;					//!< 抽選の重み
	public int				hit_limit	= 0;					//!< 当選回数の上限
	/// <summary>
	/// Starts empty rather than null.
	/// </summary>
	public List<Lottery>	lottery		= new List<Lottery>();	//!< 抽選条件
}
