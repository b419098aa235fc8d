using System;

namespace WebClient.Struct
{
	/// <summary>
	/// Release state of one quest.
	/// </summary>
	[Serializable]
	public class ReleaseStatus : ApiStructBase
	{
		public int released_id;
		public int status;
	}
}
