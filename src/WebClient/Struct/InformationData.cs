/*
 * Holds one information entry: id, category, an integer time, and title and banner strings.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class InformationData : ApiStructBase
	{
		public int id;

		public int category;

		public int time;

		public string title = string.Empty;

		public string banner = string.Empty;
	}
}
