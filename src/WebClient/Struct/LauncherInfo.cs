/*
 * Holds two integer flags for one launcher: new_badge and pop_up_flag.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class LauncherInfo : ApiStructBase
	{
		public int new_badge;

		public int pop_up_flag;
	}
}
