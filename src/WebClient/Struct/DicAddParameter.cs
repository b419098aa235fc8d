/*
 * Holds one parameter entry as three integers, listed in skill add_param_list fields.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicAddParameter : ApiStructBase
	{
		public int param_id;

		public int param_target;

		public int param_rate;
	}
}
