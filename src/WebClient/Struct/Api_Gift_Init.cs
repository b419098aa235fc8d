/*
 * Serializable gift and mail records from the server, each with derived flags. GiftData compares
 * its integer fields against DatabaseCharIntCast enum values. MailData counts as carrying rewards
 * when any of its three lists is non-empty.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	
	[Serializable]
	public class GiftData : ApiStructBase
	{
		public int         gift_id       = 0;
		public string      title         = string.Empty;
		public int         receipt_period;
		public int         invalid;
		public List<ItemInfo > item_info = new List<ItemInfo >();

		public bool is_new
		{
			get
			{
				// invalid holds a flag code; only the NEW value yields true.
				return (invalid == (int)DatabaseCharIntCast.InvalidFlag.NEW);
			}
		}
		
		public bool is_expirable
		{
			get
			{
				// Any receipt period other than the INFINITE code counts as expiring.
				return receipt_period != (int)DatabaseCharIntCast.ReceiptPeriod.INFINITE;
			}
		}

		public bool has_item
		{
			get
			{
				return (item_info.Count > 0);
			}
		}
	}

	[Serializable]
	public class MailData : ApiStructBase
	{
		public int				  mail_id 	  = 0;
		public string             message     = string.Empty;
		public List<ItemInfo >    item_info   = new List<ItemInfo >();
		public List<EquipIntPair> memoria_info = new List<EquipIntPair>();
		public List<SummonData>   summon_info = new List<SummonData>();

		public bool has_item
		{
			get
			{
				// has any item it will bring to user
				return (item_info.Count > 0)
					|| (memoria_info.Count > 0)
					|| (summon_info.Count > 0);
			}
		}
	}
}
