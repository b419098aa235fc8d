/*
 * Holds one exchange recipe: a result id and num, and a material id and num.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class DicExchangeRecipe : ApiStructBase
	{
		public int recipe_id;

		public int result_id;

		public int result_num;

		public int material_id;

		public int material_num;
	}
}
