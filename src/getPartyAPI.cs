/*
 * Fetches the party presets for a mission and converts them into menu preset objects, while also
 * tracking the index of the last used preset.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.quest;
public class getPartyAPI : MenuAPIBase<getPartyResponse, WebClient.API.quest.getPartyAPI>
{
	public int				last_preset_num_;	// 最後のプリセット番号
	public List<PartyMemoriaIdList>	party_data_list_ = new List<PartyMemoriaIdList>();	// 前回使用したパーティプリセット情報
	public List<MenuPartyPresetData>	preset_data_ = new List<MenuPartyPresetData>();		// プリセット全パーティ情報

	public getPartyAPI() : base()
	{
	}

	// それぞれのパーティ情報
	public List<PartyMemoriaIdList> party_data_list
	{
		get { return party_data_list_; }
	}

	// API送信
	public void Request(int in_mission_id)
	{
		Initialize();
		API_.Request(session_id, in_mission_id);
	}
	protected override void Success(getPartyResponse res)
	{
		base.Success(res);

		// エラーチェック
		if(res.result == 0){
			UnityEngine.Debug.Log("データにエラーがありそうです");
		}

		// ゲーム開始時に前に使用したパーティ番号を取ってくる
		last_preset_num_ = res.last_preset_num - 1;
		if(last_preset_num_ < 0){
			last_preset_num_ = 0;
		}

		// プリセット数分のパーティ情報を取ってくる
		foreach(var data in res.party_preset_data)
		{
			MenuPartyPresetData preset_data = new MenuPartyPresetData();
			preset_data.preset_id_ = data.party_preset_num;
			
			// Each preset fills only party slot 0. Member i of the response writes memoria slot i,
			// so the preset object must already hold that many slots.
			preset_data.party_data_[0].summon_id_ = data.summon_id;
			for(int i = 0; i < data.party_data.Count; i++)
			{
				preset_data.party_data_[0].memoria_id_list_[i].weapon_ = data.party_data[i].weapon;
				preset_data.party_data_[0].memoria_id_list_[i].costume_ = data.party_data[i].costume;
			}
			
			preset_data_.Add(preset_data);
		}


		// party_data_list is reset to a single list of four members whose weapon and costume are
		// 0, independent of the response.
		party_data_list.Clear();

		PartyMemoriaIdList data_party = new PartyMemoriaIdList();
		for(int j = 0; j < 4; j++) {
			PartyMemoriaId data_memori = new PartyMemoriaId();
			data_memori.weapon_ = 0;
			data_memori.costume_ = 0;
			data_party.memoria_id_list_.Add(data_memori);
		}
		party_data_list.Add(data_party);
		party_data_list_ = party_data_list;
	}
}
