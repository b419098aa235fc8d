using System;
using System.Collections.Generic;
using WebClient.Struct;

/// スキル成長テーブル辞書データ
[Serializable]
public class DictionarySkillGrowth
{
	public int					growth_id	= 0;							//!< 成長テーブルID
	/// <summary>
	/// Growth per level; starts empty rather than null.
	/// </summary>
	public List<SkillGrowth>	growth_list	= new List<SkillGrowth>();		//!< レベル毎の成長
}
