/*
 * Declares a single intimacy_id field on top of ApiStructBase.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicCharacterIntimacy : ApiStructBase
	{
		public int intimacy_id;
	}
}
