/*
 * Carries a memoria power-up result and exposes it through the IPowerupResponse members.
 * remained_items builds a new list from item_info on each read, so callers can change that list
 * without touching the response.
 */
using System.Collections.Generic;
using WebClient.API.memoria;
using WebClient.Struct;

namespace WebClient.API.memoria
{
	public class powerupResponse : ApiStructBase, MemoriaAPI.IPowerupResponse
	{
		public List<DicEvolutionCost > item_info;
		public EquipData equip_data;

		public List<string> bonus_message;

		public List<DicEvolutionCost > remained_items
		{
			get { return new List<DicEvolutionCost > ( item_info ); }
		}
		
		public EquipData equip_result
		{
			get { return equip_data; }
		}
	}

}
