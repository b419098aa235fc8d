using System.Collections.Generic;

namespace BattleParam
{
	/// <summary>
	/// 敵のドロップアイテム (parallel lists: id, rarity and count of each item)
	/// </summary>
	[System.Serializable]
	public class DropItem
	{
		public List<int> item_id	= new List<int>();	//!< アイテムID
		public List<int> reality	= new List<int>();	//!< レアリティ
		public List<int> item_count	= new List<int>();	//!< 個数
	}
}
