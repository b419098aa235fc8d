/*
 * Fetches pre-game info and stores the demo list and login bonus ids on MenuSystem. It also sorts
 * the login bonus entries into three DataSystem lists by id prefix. All of this happens before
 * base.Success is called.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.Struct;
using WebClient.API.pregame;
public class getPregameInfo : MenuAPIBase<getPregameInfoResponse, getPregameInfoAPI>
{
	public getPregameInfo() : base()
	{
	}

	// API送信
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}

	protected override void Success(getPregameInfoResponse res)
	{
		MenuSystem menu_system = GameSystem.instance.data_system.menu_system;

		menu_system.demo_list = res.demo_list;
		menu_system.login_bonus_id_ = res.login_bonus_id;
		menu_system.comeback_login_bonus_id_ = res.comeback_login_bonus_id;

		// Only a flag of 1 sets the view flag and saves the notice flag with info_time; any other
		// value leaves the stored view flag unchanged.
		if(res.login_bonus_view_flag == 1) {
			menu_system.login_bonus_view_flag_ = 1;
			DataSystem.SaveNoticeFlag(res.info_time, true);
		}
		SetLoginbonusData(res.loginbonus);

		base.Success(res);
	}

	private void SetLoginbonusData(List<LoginbonusData> loginbonus)
	{
		DataSystem data_system = GameSystem.instance.data_system;
		
		data_system.data_param.LoginbonusMonthlyData.Clear();
		data_system.data_param.LoginbonusAchievementDataList.Clear();
		data_system.data_param.LoginbonusSpecialDataList.Clear();
		
		var len = loginbonus.Count;
		for (var i = 0; i < len; i++){
			var tmpLoginbonus = loginbonus[i];
			// Entries are sorted by the first four decimal digits; for example, id 33001005 gives
			// "3300" and goes to the monthly list. Ids with unlisted prefixes are dropped, and an
			// id under four digits makes Substring throw.
			var len4 = tmpLoginbonus.loginbonus_id.ToString().Substring(0,4);
			switch (len4) {
			case "3300":
				data_system.data_param.LoginbonusMonthlyData.Add(tmpLoginbonus);
				break;
			case "3301":
				data_system.data_param.LoginbonusAchievementDataList.Add(tmpLoginbonus);
				break;
			case "3500":
				data_system.data_param.LoginbonusSpecialDataList.Add(tmpLoginbonus);
				break;
			default:
				break;
			}
		}
	}
}
