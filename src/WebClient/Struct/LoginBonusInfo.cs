/*
 * Holds one login bonus: its id, login_days, and the LoginBonusItemInfo entries in
 * login_bonus_data.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	[Serializable]
	public class LoginBonusInfo : ApiStructBase
	{
		public int login_bonus_id;

		public int login_days;

		public List<LoginBonusItemInfo> login_bonus_data = new List<LoginBonusItemInfo>();
	}
}
