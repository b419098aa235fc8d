/*
 * Wraps the defence records in one object so that the answer's list can be parsed as a field.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// The defence records.
	/// </summary>
	[Serializable]
	public class ArenaDefenseRecordList : ApiStructBase
	{
		public List<ArenaDefenseRecord> arena_defense_record = new List<ArenaDefenseRecord>();
	}
}
