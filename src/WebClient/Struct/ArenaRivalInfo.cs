/*
 * Opponent's equipment sets; the list starts empty, so an answer lacking it yields no null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// The opponent's party.
	/// </summary>
	[Serializable]
	public class ArenaRivalInfo : ApiStructBase
	{
		public List<OpponentMemoria> equip_set_data = new List<OpponentMemoria>();
	}
}
