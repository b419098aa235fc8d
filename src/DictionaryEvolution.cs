/*
 * Holds one evolution recipe: memoria id, rarity, coin cost and material list.
 */
using System;
using System.Collections.Generic;

/// 進化レシピ辞書データ
[Serializable]
public class DictionaryEvolution
{
	public int										memoria_id		= 0;	//!< メモリアID(共通コストは属性や種別のID)
	public int										rarity			= 0;	//!< レアリティ
	public int										cost_coin		= 0;	//!< 必要コイン
	public List<WebClient.Struct.DicEvolutionCost>	cost_item_list	= new List<WebClient.Struct.DicEvolutionCost>();	//!< 必要素材

	public DictionaryEvolution Clone()
	{
		DictionaryEvolution ret = (DictionaryEvolution)MemberwiseClone();
		// Gives the clone its own list, so adding to or removing from either list leaves the other
		// unchanged.
		ret.cost_item_list = new List<WebClient.Struct.DicEvolutionCost>( cost_item_list );
		return ret;
	}
}
