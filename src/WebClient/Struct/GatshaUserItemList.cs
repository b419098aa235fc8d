/*
 * Holds four integer counts: gems, friend points, tickets and coins.
 */
using System;

namespace WebClient.Struct
{
	[Serializable]
	public class GatshaUserItemList : ApiStructBase
	{
		public int gem_count;

		public int friend_point_count;

		public int ticket_count;

		public int coin_count;
	}
}
