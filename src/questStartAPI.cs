/*
 * Starts a quest on the server and, on success, prepares local state for battle. Request stores
 * the mission id, party, friend data and mission type, which are exposed through read-only
 * properties, and sends them with the current session. Success deducts the mission's stamina cost
 * and loads wave data and the Kizuna gauge coefficient from the reply's floor data. It then resets
 * return_mission_ and finally calls end_api_.
 */
using System;
using UnityEngine;
using tm.Extensions;
using WebClient;
using WebClient.Request;
using WebClient.Response;
using WebClient.API;
using LitJson;
using WebClient.API.Request;
using WebClient.Struct;
using WebClient.API.quest;

using qss = WebClient.API.quest.questStartResponse;
using qs = WebClient.API.quest.questStartAPI;

// API
public class questStartAPI : MenuAPIBase<qss, qs>
{
    private int m_mission_id	= 0;
	private int m_party			= 0;               
	private string m_friend_data = string.Empty;
	private int m_mission_type = 0;

    public Action end_api_ = null;

	public questStartAPI()
	{
	}

    public void Request(int in_mission_id  , int in_party , string in_friend_data , int in_mission_type)
    {
        // in_friend_data.ToString() is called here, so a null in_friend_data throws before any
        // flag is set or request sent.
        LogOnRequest( "in_mission_id  :" + in_mission_id.ToString()
                      , "in_party       :" + in_party.ToString()
                      , "in_friend_data :" + in_friend_data.ToString() );
		//通信後に取得するAPIのリクエストを立てる
		GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
		GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
		GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
		GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得

        Initialize();
		// Stored after Initialize and before the request, so Success reads this call's values
		// through mission_id.
		this.m_mission_id			= in_mission_id;                              
		this.m_party				= in_party;               
		this.m_friend_data			= in_friend_data;
		this.m_mission_type		= in_mission_type;
        API_.Request(session_id, in_mission_id, in_party, in_friend_data, in_mission_type);
    }
    
    protected override void Success(qss res)
    {
		base.Success( res );
		if(res.result == 0)
		{
			string text = string.Empty;
			text += "データにエラーがありそうです\n";
			text += res.result.ToString() + "\n";
			Debug.Log(text.Red().Large());
		}

			// stamina消耗
			int		consume_stamina_amount = 0;

			// ミッションstaminaデータ
			DictionarySectionData mission_data = null;
			// Mission id 130000001 skips the lookup, so its stamina cost stays 0.
			if(mission_id != 130000001)
			{
				// The stamina source depends on the mission category: main missions use the
				// section dictionary, event missions the event table, and any other id the advent
				// table. A missing entry leaves the cost at 0.
				if(GameSystem.instance.data_system.mission_system.CheckMainMission(mission_id))
				{
					mission_data = GameSystem.instance.data_system.dictionary_data_system.GetSectionDataDictionary( mission_id );
				}
				else if(GameSystem.instance.data_system.mission_system.CheckEventMission(mission_id))
				{
					mission_data = GameSystem.instance.data_system.mission_system.GetEventSectionDataDictionary( mission_id );
				}
				else
				{
					mission_data = GameSystem.instance.data_system.mission_system.GetAdventSectionDataDictionary( mission_id );
				}
	
				if(mission_data != null)
				{
					consume_stamina_amount = mission_data.stamina;
				}
			}
	
			// For example, stamina of 50 and a section cost of 10 leave 40.
			game_system.data_system.menu_system.stamina -= consume_stamina_amount;
	
	
			QuestDataSystem quest_system = GameSystem.instance.data_system.quest_data_system;

		    // Wave data is keyed by the mission id stored in Request, not by any id in the reply.
		    quest_system.quest_data.SetWaveData( res.floorData, m_mission_id );
		    BattleDataSystem battle_system = GameSystem.instance.data_system.battle_data_system;
		    Debug.Log(" Kizuna_Gauge_Coefficient = "+res.floorData.kizuna_ratio );
		    battle_system.Kizuna_Gauge_Coefficient = res.floorData.kizuna_ratio;

			GameSystem.instance.data_system.data_param.return_mission_ = 0;

		// コールバック
		if(end_api_ != null){
			// end_api_ runs last, after the base events and all the state changes above.
			end_api_();
		}
    }
	
    public int mission_id
    {
        get { return m_mission_id; }
    }
    
    public int party
    {
        get { return m_party; }
    }
    
    public string friend_data
    {
        get { return m_friend_data; }
    }
    
    public int mission_type
    {
        get { return m_mission_type; }
    }

}
