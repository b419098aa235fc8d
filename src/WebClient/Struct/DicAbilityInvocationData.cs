/*
 * Pairs a cond code with a value, one entry of DicAbility.invocation_list.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicAbilityInvocationData : ApiStructBase
	{
		public int cond;

		public int value;
	}
}
