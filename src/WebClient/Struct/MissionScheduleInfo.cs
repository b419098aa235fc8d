/*
 * Holds one mission schedule: start_time and end_time integers, a week value, and title,
 * sub_title, banner and gradation strings that start empty.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class MissionScheduleInfo : ApiStructBase
	{
		public int mission_id;

		public int start_time;

		public int end_time;

		public int week;

		public string title = string.Empty;

		public string sub_title = string.Empty;

		public string banner = string.Empty;

		public string gradation = string.Empty;
	}
}
