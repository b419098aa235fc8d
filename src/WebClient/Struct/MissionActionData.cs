/*
 * Holds a kill_status list of integers that starts empty.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class MissionActionData : ApiStructBase
	{
		public List<int> kill_status = new List<int>();
	}
}
