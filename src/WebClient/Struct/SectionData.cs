/*
 * One section's cost, reward and enemies, as read from the answer.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// One quest section of a chapter.
	/// </summary>
	[Serializable]
	public class SectionData : ApiStructBase
	{
		public int mission_id;
		public string name = string.Empty;
		public int type;
		public int rank;
		public int stamina;
		public int exp;
		public int remain_time;
		public string gradation = string.Empty;
		public int status;
		/// <summary>
		/// Starts as an empty ItemInfo, so a section without this reward still reads as an object,
		/// not null.
		/// </summary>
		public ItemInfo nodeath_reward = new ItemInfo();
		public List<EnemyInfo> enemy_list = new List<EnemyInfo>();
	}
}
