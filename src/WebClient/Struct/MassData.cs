/*
 * Holds one MassData entry: an integer type and an accese string.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class MassData : ApiStructBase
	{
		public int type;

		public string accese = string.Empty;
	}
}
