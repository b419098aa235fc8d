using System;

namespace WebClient.Struct
{
	/// <summary>
	/// One restoration recipe: pieces in, item out.
	/// </summary>
	[Serializable]
	public class RestorationData : ApiStructBase
	{
		public int restoration_id;
		public int use_item_id;
		public int comp_val;
		public int change_item_id;
	}
}
