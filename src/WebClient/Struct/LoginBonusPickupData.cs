/*
 * Holds two integer lists, memoria ids and image ids, each starting empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class LoginBonusPickupData : ApiStructBase
	{
		public List<int> memoria_id_list = new List<int>();

		public List<int> image_id_list = new List<int>();
	}
}
