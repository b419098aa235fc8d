/*
 * Groups, under one ID, the chain bonus parameters that a draw picks from.
 */
using System;
using System.Collections.Generic;

/// チェインボーナスパッケージ辞書データ
[Serializable]
public class DictionaryChainBonusPackage
{
	public int							id				= 0;								//!< パッケージID
	public List<ChainBonusParameter>	bonus_parameter	= new List<ChainBonusParameter>();	//!< 抽選対象のボーナス
}
