using System;

namespace WebClient.Struct
{
	/// <summary>
	/// A condition that a skill gives.
	/// </summary>
	[Serializable]
	public class SkillBadStatus : ApiStructBase
	{
		public int type;
		public int effect_size;
		public int rate;
		public int turn;
		public int action;
	}
}
