/*
 * Reply data for the tutorial power-up request, exposing its raw item and equipment fields through
 * IPowerupResponse.
 */
using System.Collections.Generic;
using _ExternalAssets.Scripts.Wrappers;
using LitJson;
using WebClient.Response;
using WebClient.Struct;
using WebClient.API.tutorial;
using power = WebClient.API.memoria.powerupResponse;
using MemoriaAPI;

namespace WebClient.API.tutorial
{
	public class powerupResponse : ApiStructBase , IPowerupResponse
	{
		public List<DicEvolutionCost	> item_info;
		public EquipData				equip_data;
		public int 						result;
		
		public List<DicEvolutionCost> remained_items
		{
			// Returns a new list copied from item_info, so callers can change it without touching
			// the reply. A null item_info throws ArgumentNullException.
			get{ return new List<DicEvolutionCost>(item_info); }
		}

		public EquipData equip_result
		{
			get{ return equip_data; }
		}
	}
}
