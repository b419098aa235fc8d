/*
 * Holds eight LauncherInfo fields, from member through gift. Each is built at construction, so a
 * freshly constructed instance has every entry in place.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class LauncherList : ApiStructBase
	{
		public LauncherInfo member = new LauncherInfo();

		public LauncherInfo gatsha = new LauncherInfo();

		public LauncherInfo memoria = new LauncherInfo();

		public LauncherInfo arena = new LauncherInfo();

		public LauncherInfo mission = new LauncherInfo();

		public LauncherInfo shop = new LauncherInfo();

		public LauncherInfo challenge = new LauncherInfo();

		public LauncherInfo gift = new LauncherInfo();
	}
}
