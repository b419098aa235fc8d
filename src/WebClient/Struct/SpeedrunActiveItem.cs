using System;

namespace WebClient.Struct
{
	/// <summary>
	/// A speedrun item in effect.
	/// </summary>
	[Serializable]
	public class SpeedrunActiveItem : ApiStructBase
	{
	}
}
