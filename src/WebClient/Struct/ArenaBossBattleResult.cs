using System;

namespace WebClient.Struct
{
	/// <summary>
	/// Result of an arena boss battle.
	/// </summary>
	[Serializable]
	public class ArenaBossBattleResult : ApiStructBase
	{
	}
}
