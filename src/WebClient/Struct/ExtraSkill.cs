/*
 * Holds one extra skill as a type, target_id and value, and DicCostume and DicWeapon list these.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class ExtraSkill : ApiStructBase
	{
		public int type;

		public int target_id;

		public int value;
	}
}
