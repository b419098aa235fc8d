/*
 * Holds the items one memoria yields when dismantled.
 */
using System;
using System.Collections.Generic;

/// メモリア分解辞書データ
[Serializable]
public class DictionaryMemoriaDismantle
{
	public int										master_id	= 0;	//!< メモリアID
	public List<WebClient.Struct.DicEvolutionCost>	item_list	= new List<WebClient.Struct.DicEvolutionCost>();	//!< 獲得アイテム

	public DictionaryMemoriaDismantle Clone()
	{
		DictionaryMemoriaDismantle ret = (DictionaryMemoriaDismantle)MemberwiseClone();
		// The clone gets a new list, so changes to either list leave the other unchanged.
		ret.item_list = new List<WebClient.Struct.DicEvolutionCost>( item_list );
		return ret;
	}
}
