/*
 * Holds the data for one floor: a hash string, start, end and boss adv ids, bg and bgm ids, and
 * exp, point and seed. It also carries the wave data, enemy sets, event drops, separate chain
 * bonus ids for normal and boss fights, a limit_turn, and leader skill drops, each list starting
 * empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class FloorData : ApiStructBase
	{
		public string hash = string.Empty;

		public int info_id;

		public int start_adv;

		public int end_adv;

		public int kizuna_ratio;

		public int before_boss_adv;

		public int after_boss_adv;

		public int bg_id;

		public int battle_bgm;

		public int boss_bgm;

		public int floor_bgm;

		public int exp;

		public int point;

		public int seed;

		public List<WaveData> wavedata_list = new List<WaveData>();

		public List<EnemySetListData> enemy_list = new List<EnemySetListData>();

		public List<DropEventData> event_item_list = new List<DropEventData>();

		public int chainbonus_id;

		public int boss_chainbonus_id;

		public int limit_turn;

		public List<GetItemData> drop_item_list_leader_skill = new List<GetItemData>();
	}
}
