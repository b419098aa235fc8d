using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One step of a skill growth table.
	/// </summary>
	[Serializable]
	public class SkillGrowth : ApiStructBase
	{
	}
}
