/*
 * Links one content id and type to a paired content id and type, plus a link_effect_data_id.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicLinkPairData : ApiStructBase
	{
		public int content_id;

		public int content_type;

		public int content_id_pair;

		public int content_type_pair;

		public int link_effect_data_id;
	}
}
