using System;

namespace WebClient.Struct
{
	/// <summary>
	/// Resistance to one condition.
	/// </summary>
	[Serializable]
	public class StatusAilment : ApiStructBase
	{
		public int type;
		public int value;
	}
}
