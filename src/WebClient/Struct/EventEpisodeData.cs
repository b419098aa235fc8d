/*
 * Holds one event episode: an episode_id and status, and adv_id, title and text strings that start
 * empty.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class EventEpisodeData : ApiStructBase
	{
		public int episode_id;

		public int status;

		public string adv_id = string.Empty;

		public string title = string.Empty;

		public string text = string.Empty;
	}
}
