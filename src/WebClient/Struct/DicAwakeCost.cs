/*
 * Maps a memoria_id to its after_memoria_id, together with the DicAwakeMaterialData entries that
 * this step lists.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class DicAwakeCost : ApiStructBase
	{
		public int memoria_id;

		public int after_memoria_id;

		public List<DicAwakeMaterialData> material_datas = new List<DicAwakeMaterialData>();
	}
}
