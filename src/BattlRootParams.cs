using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦闘の立ち位置: for each party size, the position of each member
/// </summary>
[System.Serializable]
public class BattlRootParams
{
	/// <summary>
	/// 人数ごとの立ち位置
	/// </summary>
	[System.Serializable]
	public class positions
	{
		public Vector3[] position = new Vector3[0];	//!< 各メンバーの位置
	}

	public List<positions> player_positions		= new List<positions>();	//!< 味方 (添字は人数-1)
	public List<positions> enemy_positions		= new List<positions>();	//!< 敵 (添字は人数-1)
	public List<positions> enemy_positions_LL	= new List<positions>();	//!< 特大の敵がいる時
}
