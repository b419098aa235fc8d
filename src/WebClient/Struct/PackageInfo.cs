/*
 * Holds a package_id, an integer limit_time and an icon_id string.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class PackageInfo : ApiStructBase
	{
		public int package_id;

		public int limit_time;

		public string icon_id = string.Empty;
	}
}
