/*
 * Holds display strings for one target_id and type: a title, sub_title and banner_name.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class MissionResource : ApiStructBase
	{
		public int target_id;

		public int type;

		public string title = string.Empty;

		public string sub_title = string.Empty;

		public string banner_name = string.Empty;
	}
}
