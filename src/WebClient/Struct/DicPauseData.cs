/*
 * Holds one pause entry: a pause_id with icon and state_name strings.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicPauseData : ApiStructBase
	{
		public int pause_id;

		public string icon = string.Empty;

		public string state_name = string.Empty;
	}
}
