/*
 * Holds one effect entry of an ability as five integer fields.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicAbilityEffectData : ApiStructBase
	{
		public int ability_id;

		public int effect_type;

		public int effect_size;

		public int turn;

		public int incidence;
	}
}
