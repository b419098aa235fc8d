/*
 * One chain bonus row: which effect it applies, how strong it is, and for how many turns.
 */
using System;

/// チェインボーナス辞書データ
[Serializable]
public class DictionaryChainBonus
{
	public int											id					= 0;	//!< ボーナスID
	public BattleChainBonusController.CHAIN_BONUS_TYPE	type;						//!< 効果種別
	public int											chain_bonus_power	= 0;	//!< 効果量
	public int											buff_turn			= 0;	//!< 効果ターン
}
