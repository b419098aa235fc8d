/*
 * One enemy of a section, with its id, boss kind and drop item ids.
 */
using System;
using System.Collections.Generic;

/// セクションの敵情報
[Serializable]
public class DictionaryEnemyInfo
{
	public int			enemy_id		= 0;					//!< 敵ID
	public int			is_boss			= 0;					//!< ボス種別(1,2がボス)
	public List<int>	drop_item_list	= new List<int>();		//!< ドロップアイテム
}
