/*
 * Maximum levels by rarity for one GameDefine.TYPE kind.
 */
using System;
using System.Collections.Generic;

/// レアリティ毎の最大レベル辞書データ
[Serializable]
public class DictionaryRarityLevel
{
	public int			type		= 0;				//!< 種別(GameDefine.TYPE)
	public List<int>	max_level	= new List<int>();	//!< レアリティ1から順の最大レベル
}
