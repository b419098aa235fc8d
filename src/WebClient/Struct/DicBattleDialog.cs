/*
 * Holds one battle dialog record as seven integers, including its priority and its send and
 * receive counts.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicBattleDialog : ApiStructBase
	{
		public int dialog_id;

		public int log_type;

		public int kizuna_gauge;

		public int nice_flag;

		public int priority;

		public int send_num;

		public int receive_num;
	}
}
