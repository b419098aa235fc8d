using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One speedrun area.
	/// </summary>
	[Serializable]
	public class AreaData : ApiStructBase
	{
	}
}
