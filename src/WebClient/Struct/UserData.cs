using System;
using System.Collections.Generic;

namespace WebClient.Struct
{
	/// <summary>
	/// The user's data at login: profile, limits, items, recovering points and login bonuses.
	/// </summary>
	[Serializable]
	public class UserData : ApiStructBase
	{
		public UserInfo user_info = new UserInfo();
		public int costume_max;
		public int weapon_max;
		public List<CharacterLauncher> character_launcher = new List<CharacterLauncher>();
		public List<UserItem> item_list = new List<UserItem>();
		public List<StaminaInfo> stamina_list = new List<StaminaInfo>();
		public List<DemoData> demo_list = new List<DemoData>();
		public int login_bonus_id;
		public int comeback_login_bonus_id;
		public int login_bonus_view_flag;
		public List<LoginbonusData> loginbonus = new List<LoginbonusData>();
	}
}
