/*
 * Links a content id and type to a paired content id and type.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicRequirement : ApiStructBase
	{
		public int content_id;

		public int content_type;

		public int content_id_pair;

		public int content_type_pair;
	}
}
