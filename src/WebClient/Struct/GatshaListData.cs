/*
 * Holds one gatsha schedule: its ids and type, cost1 and cost10 with the ticket and bonus values,
 * and start_time and end_time as integers. It also carries home and active flags, description and
 * url strings that start empty, the GatshaData pickup list, and a sort_value.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class GatshaListData : ApiStructBase
	{
		public int gatsha_schedule_id;

		public int gatsha_lottery_id;

		public int type;

		public int cost1;

		public int cost10;

		public int ticket;

		public int bonus;

		public int start_time;

		public int end_time;

		public int home_flg;

		public int active_flg;

		public string description1 = string.Empty;

		public string description10 = string.Empty;

		public string description_first = string.Empty;

		public string description_bonus = string.Empty;

		public string description_b_url = string.Empty;

		public string description_s_url = string.Empty;

		public string picup_back_ground_url = string.Empty;

		public List<GatshaData> gatsha_pickup = new List<GatshaData>();

		public int sort_value;
	}
}
