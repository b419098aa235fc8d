using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// The sections of one difficulty.
	/// </summary>
	[Serializable]
	public class SectionArray : ApiStructBase
	{
		public List<SectionData> secsion_list = new List<SectionData>();
	}
}
