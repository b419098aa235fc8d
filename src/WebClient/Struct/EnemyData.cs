/*
 * Holds enemy stats, with Max_hp stored as a string while the other five values are integers.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class EnemyData : ApiStructBase
	{
		public string Max_hp = string.Empty;

		public int Max_skill;

		public int Attack;

		public int Skill_attack;

		public int Speed_;

		public int Defense_;
	}
}
