using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One pull of a test lottery.
	/// </summary>
	[Serializable]
	public class testLotteryData : ApiStructBase
	{
	}
}
