using System;

namespace WebClient.Struct
{
	/// <summary>
	/// Attribute affinity: attribute type and its factor.
	/// </summary>
	[Serializable]
	public class TypeMatchData : ApiStructBase
	{
		public int type;
		public int value;
	}
}
