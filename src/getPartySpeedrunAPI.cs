/*
 * Fetches the speedrun party presets for a fixed mission id and converts the three presets in the
 * response into menu preset objects. Each preset can hold several parties, which are filled in
 * response order. The last preset index is always reset to 0.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.quest;
public class getPartySpeedrunAPI : MenuAPIBase<getPartySpeedrunResponse, WebClient.API.quest.getPartySpeedrunAPI>
{
	public int				last_preset_num_;	// 最後のプリセット番号
	public List<PartyMemoriaIdList>	party_data_list_ = new List<PartyMemoriaIdList>();	// 前回使用したパーティプリセット情報
	public List<MenuPartyPresetData>	preset_data_ = new List<MenuPartyPresetData>();		// プリセット全パーティ情報

	public getPartySpeedrunAPI() : base()
	{
	}

	// それぞれのパーティ情報
	public List<PartyMemoriaIdList> party_data_list
	{
		get { return party_data_list_; }
	}


	// API送信
	public void Request()
	{
		Initialize();
        // This fixed mission id is sent with every request; the caller supplies none.
        int mission_id = 2001;
        
		API_.Request(session_id, mission_id);
	}
	protected override void Success(getPartySpeedrunResponse res)
	{
		base.Success(res);

		// エラーチェック
		if(res.result == 0){
			UnityEngine.Debug.Log("データにエラーがありそうです");
		}

		last_preset_num_ = 0;

		// パーティ情報をセット
		MenuPartyPresetData data1 = new MenuPartyPresetData();
		// Each of the three response presets is copied the same way into its own
		// MenuPartyPresetData and appended in the order data1, data2, data3.
		data1.preset_id_ = res.party_preset_data.party_preset_num;
		
		int j = 0;
		foreach(var data in res.party_preset_data.party)
		{
			// Party j of the response fills party slot j, and member i fills memoria slot i. For
			// example, the second party's third member goes to party_data_[1].memoria_id_list_[2],
			// so those slots must already exist.
			data1.party_data_[j].summon_id_ = data.summon_id;
			for(int i = 0; i < data.party_data.Count; i++)
			{
				data1.party_data_[j].memoria_id_list_[i].weapon_ = data.party_data[i].weapon;
				data1.party_data_[j].memoria_id_list_[i].costume_ = data.party_data[i].costume;
			}
			j++;
		}
		preset_data_.Add(data1);

		// パーティ情報をセット
		MenuPartyPresetData data2 = new MenuPartyPresetData();
		data2.preset_id_ = res.party_preset_data2.party_preset_num;
		
		int k = 0;
		foreach(var data in res.party_preset_data2.party)
		{
			data2.party_data_[k].summon_id_ = data.summon_id;
			for(int i = 0; i < data.party_data.Count; i++)
			{
				data2.party_data_[k].memoria_id_list_[i].weapon_ = data.party_data[i].weapon;
				data2.party_data_[k].memoria_id_list_[i].costume_ = data.party_data[i].costume;
			}
			k++;
		}
		preset_data_.Add(data2);
		
		// パーティ情報をセット
		MenuPartyPresetData data3 = new MenuPartyPresetData();
		data3.preset_id_ = res.party_preset_data3.party_preset_num;
		
		int l = 0;
		foreach(var data in res.party_preset_data3.party)
		{
			data3.party_data_[l].summon_id_ = data.summon_id;
			for(int i = 0; i < data.party_data.Count; i++)
			{
				data3.party_data_[l].memoria_id_list_[i].weapon_ = data.party_data[i].weapon;
				data3.party_data_[l].memoria_id_list_[i].costume_ = data.party_data[i].costume;
			}
			l++;
		}
		preset_data_.Add(data3);

		party_data_list.Clear();

		// party_data_list is rebuilt as three party lists of four zeroed members each, regardless
		// of the response.
		for(int p = 0; p < 3; p++) {
			PartyMemoriaIdList data_party = new PartyMemoriaIdList();
			for(int s = 0; s < 4; s++) {
				PartyMemoriaId data_memori = new PartyMemoriaId();
				data_memori.weapon_ = 0;
				data_memori.costume_ = 0;
				data_party.memoria_id_list_.Add(data_memori);
			}
			party_data_list.Add(data_party);
		}
		party_data_list_ = party_data_list;
	}

}
