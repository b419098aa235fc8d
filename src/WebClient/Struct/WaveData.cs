using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One wave of a floor: its event type (battle, boss, ...).
	/// </summary>
	[Serializable]
	public class WaveData : ApiStructBase
	{
		public int event_type;
	}
}
