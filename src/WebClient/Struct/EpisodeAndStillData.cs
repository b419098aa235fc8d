/*
 * Holds one episode or still entry: id, type, a play_target and text, a status, an is_new integer
 * and next_open.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class EpisodeAndStillData : ApiStructBase
	{
		public int id;

		public int type;

		public string play_target = string.Empty;

		public string text = string.Empty;

		public int status;

		public int is_new;

		public int next_open;
	}
}
