using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One recovering point (stamina, arena points).
	/// </summary>
	[Serializable]
	public class StaminaInfo : ApiStructBase
	{
		public int current;
		public int max;
		public int last_recover;
		public int revocer_interval;
	}
}
