/*
 * Builds the strategy screen's data on start, writes it into the StrategyMain scene object and
 * then advances the menu state. It resets the quest data when floor 0 follows a cleared battle and
 * copies the floor. It turns the three battle parties into party entries and the first four shop
 * dictionary entries into shop entries. The lists are appended to and not cleared here.
 */
using UnityEngine;

public class StrategyDataController : MenuPrefabBase
{
	public void Start() {
		SetPartyData();
	}

	/// <summary>パーティーデータのセット</summary>
	void SetPartyData() {
		//情報の参照用
		GameObject main = GameObject.Find("StrategyMain");
		StrategyMain strategyMain = main.GetComponent<StrategyMain>();
		DataSystem m_data = GameSystem.instance.data_system;

		//塔踏破の初期化
		if( m_data.quest_data_system.quest_floor == 0 
			&& m_data.battle_data_system.battle_result.result == BattleDataSystem.BATTLE_RESULT.kCLEAR ) {
			m_data.QuestDataInit();
		}

		//階数
		strategyMain.floor_ = m_data.quest_data_system.quest_floor;

		//パーティーのデータ分
		for(int i = 0; i < 3; ++i)
		{
			StrategyPartyData partyData = new StrategyPartyData ();
			partyData.number = i;//ナンバー

			//キャラの数分ループ
			for(int j = 0; j < m_data.battle_data_system.GetPartyData(i).param_list.Count; ++j)
			{
				//変数宣言
				StrategyCharacterData characterData = new StrategyCharacterData ();
				BattleParam.CharacterParty battlePartyParam = new BattleParam.CharacterParty ();

				//パーティーパラメーターの参照
				battlePartyParam = m_data.battle_data_system.GetPartyData(i);

				// id_ holds the member's position in the party, not a character id, and position 0
				// is made leader.
				characterData.id_ 		= j;
				characterData.max_hp_ 	= battlePartyParam.param_list[j].memoria_basic_param.max_hp_;
				characterData.now_hp_ 	= battlePartyParam.param_list[j].hp_;
				characterData.costume_ 	= m_data.user_param.get_costume_instance_data(battlePartyParam.param_list[j].costume_user_equip_param_.instance_id);
				characterData.weapon_ 	= m_data.user_param.get_weapon_instance_data(battlePartyParam.param_list[j].weapon_user_equip_param_.instance_id);

				characterData.leader_ = false;
				//リーダーチェック（自分のIDが０だったら）
				if(j == 0) {
					characterData.leader_ = true;
				}

				partyData.character_data_.Add(characterData);
			}


			//隊員全滅フラグを設定
			if(partyData.character_data_.Count == 0) {
				m_data.speedrun_system.is_dead_party_[i] = true;
			}

			strategyMain.party_data_.Add(partyData);
		}
			

		//倉庫
		for(int i = 0; i < 4; ++i)
		{
			StrategyShopData shopData = new StrategyShopData ();

			if(GameSystem.instance.data_system.speedrun_system.is_first_floor) {
				// Dictionary keys are 1-based, so i = 0 gives key 1; on the first floor, buy_num
				// is zeroed before the entry is referenced below.
				m_data.dictionary_data_system.GetStrategyShopDictionary(i + 1).buy_num = 0;
			}
			shopData.shop_data = m_data.dictionary_data_system.GetStrategyShopDictionary(i + 1);
			shopData.flavor_text_ = "アイテムの説明" + i.ToString();

			strategyMain.shop_data_.Add(shopData);
		}


		NextState();
	}
}
