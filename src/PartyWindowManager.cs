/*
 * Runs the party formation screen: the player fills four slot windows with a costume and weapon,
 * gives the first slot a summon, switches between parties and saved presets, and then starts a
 * battle or saves on exit. Start spawns the windows and popups, makes party_data_list_ the same
 * list object as PartyMain's, and loads either a preset or the current party. The live window data
 * in party_memoria_data_ is the working copy, and SetPartyId copies it into the selected entry of
 * party_data_list_. For that reason most handlers call SetPartyId before they read or validate
 * ids. Starting validates every party, checks the cost, saves changed presets one request at a
 * time and then the current party, and only then starts the battle API. That API's end callback
 * fades out, changes scene and clears the shared state.
 */
using MelraLio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// Start must run before any push handler or callback, because it sets main_, fills the window
/// lists and spawns the three popups that the handlers use.
/// </summary>
public class PartyWindowManager : MenuPrefabBase
{
	#region 送るパーティデータ
	/// <summary>
	/// Position in save_preset_id_list_ of the next preset to send. SetParty sets it to 0, and
	/// SavePresetConnect advances it after each request.
	/// </summary>
	private int save_id_count = 0;
	/// <summary>
	/// The scene or API coroutine that is running. StartQuest starts a new one only while this is
	/// null, and OpenErrorPopup and the end of EndCoroutine set it back to null.
	/// </summary>
	IEnumerator Enumerator_;
	private ArenaSystem arena_system_; //!< アリーナシステム
	/// <summary>
	/// Indexes into main_.preset_data_ of presets that differ from base_preset_data_, have at least
	/// one costume, and passed validation. SavePresetConnect sends them in list order.
	/// </summary>
	private List<int> save_preset_id_list_ = new List<int>();
	#endregion
	[SerializeField]
	private Transform detail_new_prefab_;
	/// <summary>
	/// Detail window spawned by OpenPartyDetail. PushArenaEnd unsubscribes from it, despawns it and
	/// sets this back to null.
	/// </summary>
	private ArenaPvpNewDetailWindow arena_window_;

	#region リーダーステータス
	/// <summary>
	/// Index into party_data_list_ of the party shown in the four windows. SetPartyData sets it,
	/// and current_party, SetPartyId and the summon methods all read it.
	/// </summary>
	public int select_party_;		//!< 現在選択しているパーティ
	/// <summary>
	/// Index into main_.preset_data_. The arrow buttons wrap it within 0 to Count-1.
	/// </summary>
	public int select_preset_;		//!< リーダーのプリセット
	#endregion
	/// <summary>
	/// Slot index from 0 to 3 of the window that the open popup is editing. SelectUnit,
	/// FollowCallBack and ChangeEquipMemoria use it after the popup closes.
	/// </summary>
	private int select_window_id_;	//!< 選択ウィンドウの番号
	#region システム変数
	/// <summary>
	/// Scene name that EndCoroutine passes to setScene. Coroutine stores its message argument here.
	/// </summary>
	private string next_ = string.Empty; //!< 次に行くシーン

	/// メイン
	private PartyMain main_;
	/// 変更する装備
	private UserEquipParam change_equip_param_;

	/// パーティ選択ポップアップ
	private MenuIconWindow select_popup_;
	/// ガルドチェンジポップアップ
	private MenuSummonIconWindow summon_popup_;
	/// フォローポップアップ
	public MenuPartyFollowWindow follow_window_;
	//ドロップポップアップ
	private Transform drop_window_;

	[SerializeField]
	private UILabel     start_button_text_;
	/// パーティーウィンドウ
	private List<MenuPartyCharacterWindow> character_window_ = new List<MenuPartyCharacterWindow>();

	[SerializeField]
	private List<MenuSelectPartyTabButton> party_tab_ = new List<MenuSelectPartyTabButton>();
	/// メモリアデータ
	[SerializeField]
	private List<PartyMemoriaData> party_memoria_data_ = new List<PartyMemoriaData>();
	/// <summary>
	/// Start replaces this with main_.party_data_list_, so edits here change PartyMain's data, and
	/// EndCoroutine empties both. Each entry is one party tab, with a list of slot id pairs
	/// (costume and weapon instance ids, 0 for empty) and a summon id.
	/// </summary>
	[SerializeField]
	private List<PartyMemoriaIdList> party_data_list_ = new List<PartyMemoriaIdList>();

	/// キャラクターウィンドウプレハブ
	[SerializeField]
	private Transform character_window_prefab_ = null;
	[SerializeField]
	private MenuPartyFollowWindow follow_window_prefab_ = null;
	[SerializeField]
	private MenuIconWindow select_popup_prefab_ = null;
	[SerializeField]
	private MenuSummonIconWindow summon_popup_prefab_ = null;
	/// リーダーキャラの位置
	[SerializeField]
	private Vector2 leader_character_pos_ = new Vector2();
	/// リーダーキャラの距離
	[SerializeField]
	private float leader_character_space_ = 0.0f;

	// WebAPIクラス
	startDungeonAPI startDungeonAPI_ = new startDungeonAPI();
	/// <summary>
	/// Each request object is kept and reused across presses. end_api_ and on_failed are assigned
	/// on each use, just before or after Request.
	/// </summary>
	questStartAPI questStartAPI_ = new questStartAPI();
	setPartyAPI setPartyAPI_ = new setPartyAPI();
	setSpeedRunPartyAPI setSpeedRunPartyAPI_ = new setSpeedRunPartyAPI();
	arenaSetDefensePartyAPI setDefensePartyAPI_ = new arenaSetDefensePartyAPI();
	startArenaAPI startArenaAPI_ = new startArenaAPI();
	startBossBattleAPI startBossBattleAPI_ = new startBossBattleAPI();
    arenaGetRivalInfoAPI rival_list_API_ = new arenaGetRivalInfoAPI();

    /// ダンジョンの情報を保存する場所
    List<WebClient.Struct.DungeonEnemyInfo> dungeon_info_list_ = new List<WebClient.Struct.DungeonEnemyInfo>();
	#endregion

	/// <summary>
	/// Filled by SetQuestPartyData with one avatar per filled costume slot across all parties, plus
	/// any friend slot. EndCoroutine hands it to the speed-run system or unloads it.
	/// </summary>
	List<AvatarParam> avatar_list = new List<AvatarParam>();
	[SerializeField]
	private UILabel avatar_text_;

	//アリーナ
	[SerializeField]
	private Transform mission_button_, arena_button_;
	#region プロパティ
	/// <summary>
	/// The followed friend's equipment as chosen in the follow window: the costume at index 0 and
	/// the weapon at index 1. SetTeamPower reads it for the window flagged set_friend_.
	/// </summary>
	private List<UserEquipParam> friend_param_;

	//ドロップ一覧ウィンドウ
	[SerializeField]
	private Transform drop_window_prefab_;
	/// <summary>
	/// still_remaining from the dungeon enemy info response. It is cached together with
	/// dungeon_info_list_ so the drop window can be reopened without another request.
	/// </summary>
	private int still_num_;

	[SerializeField]
	private CostButton cost_button_;


	/// <summary>
	/// True while the save-on-exit path started by OutSaveParty is running under a loading screen.
	/// StartQuest then returns to the back scene instead of starting a battle, and both error paths
	/// end the loading screen and clear the flag.
	/// </summary>
	private bool save_out_ = false;
	/// <summary>
	/// Set to 0 by PushStartButton and OutSaveParty, raised by 1 in EndCoroutine, and logged by the
	/// speed-run branch of SetParty.
	/// </summary>
	private int party_count_ = 0;
	#endregion
	/// <summary>
	/// The selected party entry in party_data_list_. Indexing fails if select_party_ is outside the
	/// list.
	/// </summary>
	private PartyMemoriaIdList current_party
	{
		get
		{
			return party_data_list_[select_party_];
		}
	}

	#region アクセサ
	/// <summary>
	/// Each accessor reads through GameSystem.instance on every use rather than caching, so it
	/// reflects the current systems.
	/// </summary>
	private GameSystem      game_system_ { get { return GameSystem.instance; } }
	private UserParam       user_param { get { return game_system_.data_system.user_param; } }
	private TextManager     text_manager { get { return game_system_.text_manager; } }
	private DataSystem      data_system { get { return game_system_.data_system; } }
	private BattleDataSystem battle_data_system { get { return data_system.battle_data_system; } }
	private MenuSystem      menu_system { get { return data_system.menu_system; } }
	private PoolSystem      pool_system { get { return game_system_.pool_system; } }
	private ButtonSystem    button_system { get { return game_system_.button_system; } }
	private PopupSystem     popup_system { get { return game_system_.popup_system; } }
	private DebugInputSystem debug_input { get { return game_system_.debug_input_system; } }


	[SerializeField]
	private UnityEngine.GameObject start_button_;
	[SerializeField]
	private UnityEngine.GameObject left_button_;
	[SerializeField]
	private UnityEngine.GameObject right_button_;

	#endregion
	[SerializeField]
	private MenuPartyPresetPageList preset_page_list_;

	#region メソッド

	#region ボタンプッシュ関連
	public void PushAvatarButton()
	{
		game_system_.sound_ctrl.PlaySE("se_co_0002", false);

		// The label is picked from the value before the toggle. If avatars were off, the button
		// now reads the "on" text, and the flag flips on the next step.
		string avatar_text = !user_param.avatar_enable ? "party_avatar_button_on" : "party_avatar_button_off";
		avatar_text_.text = text_manager.GetTextData(avatar_text).text;

		user_param.avatar_enable = !user_param.avatar_enable;

		// Every window rebuilds its model so the new avatar setting shows at once.
		foreach (MenuPartyCharacterWindow character in character_window_)
		{
			character.SetModel();
		}
	}


	/// <summary>
	/// 自動編成ボタン
	/// </summary>
	public void PushAutoButton()
	{
		// Clearing first also sets the selected party's summon id to 0, through ResetSummon,
		// before the generated teams are written.
		AllCharacterClear();
		var teams = AutoOrganization.CreateTeams(party_data_list_.Count);
		for (int each_party_num = 0; each_party_num < teams.Count; ++each_party_num) {
			PartyMemoriaIdList each_party_data = party_data_list_[each_party_num];
			// The summon id is cleared for every generated team and filled only when not editing
			// the arena defense team and the team has a summon.
			each_party_data.summon_id_ = 0;
			if (!game_system_.data_system.arena_system.defense_team && teams[each_party_num].summon != null) {
				each_party_data.summon_id_ = teams[each_party_num].summon.summon_id;
			}
			each_party_data.memoria_id_list_.Clear();
			// Always writes four slot entries. A slot with no generated costume keeps a fresh
			// PartyMemoriaId, and a weapon is read only when a costume exists in that slot.
			for (int i = 0; i < 4; i++) {
				PartyMemoriaId data = new PartyMemoriaId();
				if (teams[each_party_num].costumes[i] != null) {
					data.costume_ = teams[each_party_num].costumes[i].instance_id;
					data.weapon_ = teams[each_party_num].weapons[i].instance_id;
				}
				each_party_data.memoria_id_list_.Add(data);
			}
		}
		// Redraws the windows, character assignments, summon and team power from the rewritten id
		// lists.
		SetPartyData(select_party_);
	}
	#region 出撃
	/// <summary>
	/// 出撃する
	/// </summary>
	public void PushStartButton()
	{
		party_count_ = 0;
		// Copies the window contents into the selected party first, so validation sees what is on
		// screen.
		SetPartyId();
		{
			var error_popup_param = new PopupParam{
				header_text_key_ = "error",
				auto_close_ = true,
			};
			// All parties are validated, not only the shown one. The first failure opens its popup
			// and nothing is sent.
			var team_validation_result = this.ValidateTeam(this.party_data_list_);
			if (team_validation_result != Validation.TeamValidationResult.OK) {
				this.OpenValidateTeamPopup(
					result: team_validation_result,
					fixed_text: game_system_.text_manager.GetTextData("party_check_top").text);
				return;
			}
			// Starting is blocked while the weapon list or the costume list holds more items than
			// its allowed maximum.
			if (user_param.max_weapon < user_param.weapon_list.Count) {
				error_popup_param.popup_text_key_ = "gacha_weapon_max";
				error_popup_param.popup_mode_ = PopupMode.Normal;
				this.popup_system.OpenWindow(error_popup_param);
				return;
			}
			if (user_param.max_costume < user_param.costume_list.Count) {
				error_popup_param.popup_text_key_ = "gacha_costume_max";
				error_popup_param.popup_mode_ = PopupMode.Normal;
				this.popup_system.OpenWindow(error_popup_param);
				return;
			}
		}
		// スタミナチェック
		if (!menu_system.set_preset_ && CheckBattleCost() == true) return;

		// Buttons stay off until an API finishes. The failure path turns them back on through
		// OpenErrorPopup.
		game_system_.button_system.state = ButtonState.Off;
		game_system_.sound_ctrl.PlaySE("se_co_0002", false);

		// Stored on PartyMain so Start can reselect this preset on the next visit.
		main_.select_preset_ = select_preset_;

		// With set_preset_ the party is only saved. Otherwise the party is copied into battle data
		// first. A defense team then goes straight to the defense request through Coroutine, and
		// anything else saves presets and the party before StartQuest runs.
		if (menu_system.set_preset_) SetParty();
		else
		{
			SetQuestPartyData();
			if (game_system_.data_system.arena_system.defense_team)
			{
				Enumerator_ = Coroutine("Menu_Arena", true);
				game_system_.coroutine_manager.Run(Enumerator_);
			}
			else SetParty();
		}
	}
	/// <summary>
	/// スタミナチェック
	/// </summary>
	/// <returns>足りないならtrue</returns>
	private bool CheckBattleCost()
	{
		// Compares the current stamina with the section's cost. For example, a cost of 10 against
		// a stamina of 8 opens the shortage popup, whose OK button goes to the shop, and returns
		// true.
		int max_stamina = menu_system.stamina;
		PopupParam popup_param = new PopupParam
		{
			header_text_key_ = "error",
			auto_close_ = true
		};
		if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.NORMAL)
		{
			int mission_id = data_system.quest_data_system.mission_id;
			bool is_stamina = false;
			bool is_open = false;
			// The section data comes from one of three lookups, tried in order: main mission,
			// event mission, and otherwise advent.
			if (data_system.mission_system.CheckMainMission(mission_id))
			{
				DictionarySectionData section_data = data_system.dictionary_data_system.GetSectionDataDictionary(mission_id);
				is_stamina = section_data.stamina > max_stamina;
			}
			else if (data_system.mission_system.CheckEventMission(mission_id))
			{
				DictionarySectionData section_data = data_system.mission_system.GetEventSectionDataDictionary(mission_id);
				is_stamina = section_data.stamina > max_stamina;
			}
			else
			{
				DictionarySectionData section_data = data_system.mission_system.GetAdventSectionDataDictionary(mission_id);
				is_stamina = section_data.stamina > max_stamina;
			}

			if (is_stamina)
			{
				popup_param.popup_text_key_ = "not_stamina";
				popup_param.popup_mode_ = PopupMode.Select;
				popup_param.ok_call_back_ = PushShop;
				popup_system.OpenWindow(popup_param);
				return true;
			}
		}
		else if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
		{
			// The speed-run area cost is compared only while flee_flag is 0. This matches Start,
			// which shows a cost of 0 when flee_flag is 1.
			if (data_system.speedrun_system.flee_flag == 0 && data_system.speedrun_system.area_data_list[data_system.speedrun_system.select_area_data].stamina > max_stamina)
			{
				popup_param.popup_text_key_ = "not_stamina";
				popup_param.popup_mode_ = PopupMode.Select;
				popup_param.ok_call_back_ = PushShop;
				popup_system.OpenWindow(popup_param);
				return true;
			}
		}
		else if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA)
		{
			// An arena attack needs at least one arena point. Setting the defense team never costs
			// points.
			if (!data_system.arena_system.defense_team && menu_system.arena_point <= 0)
			{
				popup_param.popup_text_key_ = "not_arena_stamina";
				popup_param.popup_mode_ = PopupMode.Select;
				popup_param.ok_call_back_ = PushShop;
				popup_system.OpenWindow(popup_param);
				return true;
			}
		}

		// Battle types not listed here, and costs that are covered, let the start continue.
		return false;
	}
	/// <summary>
	/// パーティの整合性を確認する
	/// </summary>
	private MelraLio.Validation.TeamValidationResult ValidateTeam(List<PartyMemoriaIdList> in_party_data)
	{
		// Turns each party's id pairs into the user's costume and weapon objects by instance id.
		// List.Find gives null for ids with no match, such as 0, so empty slots reach the
		// validator as null entries in slot order.
		var teams = in_party_data
			.Select(each_team => {
				var costumes = each_team.memoria_id_list_
					.Select(id_pair => user_param.costume_list.Find(cos => cos.instance_id == id_pair.costume_))
					.ToList();
				var weapons = each_team.memoria_id_list_
					.Select(id_pair => user_param.weapon_list.Find(wp => wp.instance_id == id_pair.weapon_))
					.ToList();
				var summon = user_param.summon_list.Find(summon_id => summon_id.summon_id == each_team.summon_id_);
				// A Team is built for every party entry, with the summon resolved the same way, so
				// Validation.ValidateTeam sees all parties together.
				return new Team(summon, costumes, weapons);
			})
			.ToList();
		return Validation.ValidateTeam(teams);
	}
	private void OpenValidateTeamPopup(MelraLio.Validation.TeamValidationResult result, string fixed_text)
	{
		// If validation fails during save-on-exit, the loading screen is ended and the flag
		// cleared, so a later start takes the normal path.
		if (this.save_out_) {
			game_system_.loading.end();
			this.save_out_ = false;
		}
		var popup_param = new PopupParam { auto_close_ = true };
		popup_param.header_fixed_text_ = fixed_text;
		switch (result)
		{
		// An OK result returns before buttons are restored or any popup opens.
		case MelraLio.Validation.TeamValidationResult.OK:
			return;

		case MelraLio.Validation.TeamValidationResult.NotPaired:
			popup_param.popup_text_key_ = "sortie_error_not_paired";
			break;

		case MelraLio.Validation.TeamValidationResult.NoLeader:
		// A team with no leader and a fully empty team show the same message.
		case MelraLio.Validation.TeamValidationResult.AllEmpty:
			popup_param.popup_text_key_ = "sortie_error_no_leader";
			break;

		case MelraLio.Validation.TeamValidationResult.MissingRequiredCharacter:
			popup_param.popup_text_key_ = "sortie_error_character_requirement";
			break;

		case MelraLio.Validation.TeamValidationResult.MissingRequiredEquip:
			popup_param.popup_text_key_ = "sortie_error_equip_requirement";
			break;

		case MelraLio.Validation.TeamValidationResult.SameCharacter:
			popup_param.popup_text_key_ = "sortie_error_same_character";
			break;

		case MelraLio.Validation.TeamValidationResult.SameInstances:
			popup_param.popup_text_key_ = "sortie_error_same_instance";
			break;

		case MelraLio.Validation.TeamValidationResult.SameSummons:
			popup_param.popup_text_key_ = "sortie_error_same_drive";
			break;
		}

        // Buttons are turned back on so the player can fix the party behind the popup.
        game_system_.button_system.state = ButtonState.Normal;
        popup_param.popup_mode_ = PopupMode.Normal;
        popup_system.OpenWindow(popup_param);
	}
	/// <summary>
	/// ショップ行く
	/// </summary>
	private void PushShop()
	{
		// GoToShop runs as the close callback, after the popup has finished closing.
		game_system_.popup_system.Close(GoToShop);
	}
	private void GoToShop()
	{
		game_system_.button_system.state = ButtonState.Off;
		// With is_api false, Coroutine calls EndApi directly, so this is only a fade and a change
		// to the shop scene with the usual cleanup.
		Enumerator_ = Coroutine("Menu_Shop", false);
		game_system_.coroutine_manager.Run( Enumerator_ );
	}
	#endregion
	#region 各クエスト開始
	/// <summary>
	/// エラーポップアップの表示
	/// </summary>
	public void OpenErrorPopup(WebClient.API.ErrorClass in_error)
	{
		// Every API's on_failed handler. It opens nothing itself: it ends a save-on-exit loading
		// screen, turns buttons back on, and clears Enumerator_ so another start can run.
		if (this.save_out_) {
			game_system_.loading.end();
			this.save_out_ = false;
		}
		PushErrorButton();

		Enumerator_ = null;
	}
	public void StartQuest()
	{
		UnityEngine.Debug.Log("StartQuest--------------------------------------");
		// StartQuest is the end callback of the last party-save request. The null check stops a
		// second coroutine while one is still running.
		if (Enumerator_ == null)
		{
			game_system_.data_system.speedrun_system.is_first_floor = true;
			BattleDataSystem battle_data = game_system_.data_system.battle_data_system;

			// In preset or save-on-exit mode no battle is started. The scene comes from the back
			// button and is_api is false, so EndApi runs at once.
			if (!game_system_.data_system.menu_system.set_preset_ && !save_out_)
			{
				// Each battle type maps to its next scene name, and Coroutine sends the matching
				// start request.
				switch (battle_data.battle_type)
				{
					case BattleDataSystem.BATTLE_TYPE.NORMAL:
						Enumerator_ = Coroutine("Quest", true);
						break;
					case BattleDataSystem.BATTLE_TYPE.ARENA:
						Enumerator_ = Coroutine("ArenaLoad", true);
						break;
					case BattleDataSystem.BATTLE_TYPE.SPEED_RUN:
						Enumerator_ = Coroutine("Menu_Speedrun_Strategy", true);
						break;
				}
			}
			else
			{
				Enumerator_ = Coroutine(main_.back_button_.back_scene_name.ToString(), false);
			}

			game_system_.coroutine_manager.Run(Enumerator_);
		}
	}
	/// <summary>
	/// End callback of every start request. The scene change and cleanup run as a coroutine so the
	/// fade can finish first.
	/// </summary>
	private void EndApi()
	{
		UnityEngine.Debug.Log("ENDAPI--------------------------------------");
		game_system_.coroutine_manager.Run(EndCoroutine());
	}
	private IEnumerator EndCoroutine()
	{
		// Fades to black, then polls Fade.instance.is_end once per frame before doing anything
		// else.
		Fade.instance.fade_out(UnityEngine.Color.black, 0);
		//後始末
		while (true)
		{
			if (Fade.instance.is_end) break;
			yield return null;
		}
		// Removes the PushBackButton handler that Start pushed onto the back key stack.
		game_system_.button_system.back_key.Pop();
		this.party_count_++;
		// The scene change is requested before the cleanup below, so the cleanup runs while the
		// switch is under way.
		game_system_.scene_ctrl.setScene(next_, false);

		// In a speed run the avatars are passed on for later floors. In a normal or arena battle
		// start they are unloaded. Defense, preset and save-on-exit runs leave them untouched.
		if (avatar_list.Count != 0)
		{
			if (game_system_.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
			{
				game_system_.data_system.speedrun_system.avatar_list = avatar_list;
			}
			else if (!game_system_.data_system.arena_system.defense_team && !game_system_.data_system.menu_system.set_preset_ && !save_out_)
			{
				game_system_.common_resources.ControlerUnload(avatar_list);
			}
		}

		if (!game_system_.loading.play_end)
		{
			game_system_.loading.end();
		}

		// These flags are cleared so the next opening of this screen starts in the normal mode.
		game_system_.data_system.arena_system.defense_team = false;
		game_system_.data_system.menu_system.set_preset_ = false;

		// This is the list object shared with PartyMain, so its contents are gone for both.
		party_data_list_.Clear();

		game_system_.pool_system.DespawnAll("Menu");
		game_system_.pool_system.DespawnAll("Character");
		Enumerator_ = null;
		yield return null;
	}
	/// <summary>
	/// 各クエスト選別
	/// </summary>
	/// <param name="message"></param>
	/// <param name="is_api"></param>
	/// <returns></returns>
	private IEnumerator Coroutine(string message, bool is_api)
	{
		// Although this is an iterator, everything runs on the first MoveNext, before its single
		// yield. The request is sent there, and EndApi runs later as the request's end callback.
		next_ = message;
		if (is_api)
		{
			//防衛チーム
			if (game_system_.data_system.arena_system.defense_team) SetArenaDefenseParty();
			else
			{
				if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.NORMAL)
				{
					QuestDataSystem quest_data_system = data_system.quest_data_system;

					int mission_id = quest_data_system.mission_id;
					int party = quest_data_system.party;
					string friend_data = string.Empty;
					// Only the fourth window can hold a friend. Its follow id is sent, and
					// otherwise an empty string is sent.
					if (character_window_[3].memoria_.set_friend_) friend_data = data_system.menu_system.follow_id_;

					questStartAPI_.Request(mission_id, party, friend_data, 1);//ストーリーなので、第４引数は1
					questStartAPI_.end_api_ = EndApi;
					questStartAPI_.on_failed += OpenErrorPopup;
				}
				else if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
				{
					QuestDataSystem quest_data_system = data_system.quest_data_system;
					int mission_id = quest_data_system.mission_id;

					// Battle data is reset before a dungeon run is requested.
					battle_data_system.Init();
					startDungeonAPI_.Request(mission_id);
					startDungeonAPI_.end_api_ = EndApi;
					startDungeonAPI_.on_failed += OpenErrorPopup;
				}
				else if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA)
				{
					var arena_system = game_system_.data_system.arena_system;
					// PvP sends the opponent's user id, and every other arena enemy type sends the
					// boss battle id.
					if (arena_system.Enemy_Type == ArenaSystem.ENEMY_TYPE.kPVP)
					{
						int opponent_user_id = arena_system.battle_Player_id;

						startArenaAPI_.Init();
						startArenaAPI_.Request(opponent_user_id);
						startArenaAPI_.end_api_ = EndApi;
						startArenaAPI_.on_failed += OpenErrorPopup;
					}
					else
					{
						int enemy_id = arena_system.boss_battle_id;

						startBossBattleAPI_.Request(enemy_id);
						startBossBattleAPI_.end_api_ = EndApi;
						startBossBattleAPI_.on_failed += OpenErrorPopup;
                    }
				}
			}
		}
		else EndApi();
		yield return null;
	}
	#endregion
	#endregion
	#region パーティセット
	/// <summary>
	/// セットアップ
	/// </summary>
	public void SetParty()
	{
		// The on-screen party is written into the selected preset first, so its changes count in
		// the comparison below.
		SavePreset(select_preset_);
		save_preset_id_list_.Clear();
		save_id_count = 0;

		for (int i = 0; i < main_.preset_data_.Count; ++i)
		{
			// Only the first party of each preset is compared with base_preset_data_ at the same
			// index. The first slot that differs in costume or weapon, or any summon difference,
			// decides the preset and breaks out of the slot loop.
			for (int j = 0; j < main_.preset_data_[i].party_data_[0].memoria_id_list_.Count; ++j)
			{
				if (main_.preset_data_[i].party_data_[0].memoria_id_list_[j].costume_ != main_.base_preset_data_[i].party_data_[0].memoria_id_list_[j].costume_
					|| main_.preset_data_[i].party_data_[0].memoria_id_list_[j].weapon_ != main_.base_preset_data_[i].party_data_[0].memoria_id_list_[j].weapon_
					|| main_.preset_data_[i].party_data_[0].summon_id_ != main_.base_preset_data_[i].party_data_[0].summon_id_)
				{
					// is_changed stays true only when every slot's costume is 0. A preset that was
					// emptied is therefore neither validated nor queued.
					bool is_changed = true;
					foreach (var data in main_.preset_data_[i].party_data_[0].memoria_id_list_)
					{
						if (data.costume_ != 0 || data.costume_ != 0)
						{
							is_changed = false;
						}
					}
					if (is_changed == false)
					{
						var party_data_result = ValidateTeam(main_.preset_data_[i].party_data_);
						if (ValidateTeam(main_.preset_data_[i].party_data_) == Validation.TeamValidationResult.OK) {
							save_preset_id_list_.Add(i); ;
						}
						else
						{
							// The header names the failing preset counted from 1, so index 2 shows
							// as preset 3. Returning here stops the whole save, and no request is
							// sent.
							string fixed_text = string.Format(GameSystem.instance.text_manager.GetTextData("party_preset").text, i + 1);
							this.OpenValidateTeamPopup(
								result: party_data_result,
								fixed_text: fixed_text);
							return;
						}

					}
					break;
				}
			}
		}

		// A speed run sends all three parties and their summons in one request, with StartQuest as
		// its end callback. It needs three party entries with four slots each.
		if (game_system_.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
		{
			setSpeedRunPartyAPI_.end_api_ = StartQuest;
			setSpeedRunPartyAPI_.on_failed += OpenErrorPopup;
			UnityEngine.Debug.LogWarning("SetParty SPEEDRUN " + party_count_);
			setSpeedRunPartyAPI_.Request(party_data_list_[0].memoria_id_list_[0].costume_, party_data_list_[0].memoria_id_list_[0].weapon_, 
										 party_data_list_[0].memoria_id_list_[1].costume_, party_data_list_[0].memoria_id_list_[1].weapon_, 
										 party_data_list_[0].memoria_id_list_[2].costume_, party_data_list_[0].memoria_id_list_[2].weapon_, 
										 party_data_list_[0].memoria_id_list_[3].costume_, party_data_list_[0].memoria_id_list_[3].weapon_,
										 party_data_list_[0].summon_id_, party_data_list_[1].memoria_id_list_[0].costume_, 
										 party_data_list_[1].memoria_id_list_[0].weapon_, party_data_list_[1].memoria_id_list_[1].costume_, 
										 party_data_list_[1].memoria_id_list_[1].weapon_, party_data_list_[1].memoria_id_list_[2].costume_, 
										 party_data_list_[1].memoria_id_list_[2].weapon_, party_data_list_[1].memoria_id_list_[3].costume_, 
										 party_data_list_[1].memoria_id_list_[3].weapon_, party_data_list_[1].summon_id_, 
										 party_data_list_[2].memoria_id_list_[0].costume_, party_data_list_[2].memoria_id_list_[0].weapon_,
										 party_data_list_[2].memoria_id_list_[1].costume_, party_data_list_[2].memoria_id_list_[1].weapon_,
										 party_data_list_[2].memoria_id_list_[2].costume_, party_data_list_[2].memoria_id_list_[2].weapon_,
										 party_data_list_[2].memoria_id_list_[3].costume_, party_data_list_[2].memoria_id_list_[3].weapon_,
										 party_data_list_[2].summon_id_, select_preset_, "チーム");
		}
		else
		{
			// Other battle types save queued presets one by one through the chain below.
			SavePresetConnect();
		}
	}
	/// <summary>
	/// Sends one queued preset per call and sets itself as end_api_, so each finished request sends
	/// the next. With a queue of [1, 3]: the first call sends preset 1, the second sends preset 3,
	/// and the third sends the selected party with StartQuest as its end callback.
	/// </summary>
	private void SavePresetConnect()
	{
		// save_id_count is reset by SetParty, so each pass sends the queued presets from the
		// start.
		if (save_id_count < save_preset_id_list_.Count)
		{
			int id = save_preset_id_list_[save_id_count];
			setPartyAPI_.end_api_ = SavePresetConnect;
			setPartyAPI_.on_failed += OpenErrorPopup;
			setPartyAPI_.Request(0, main_.preset_data_[id].party_data_[0].memoria_id_list_[0].costume_, main_.preset_data_[id].party_data_[0].memoria_id_list_[0].weapon_,
								 main_.preset_data_[id].party_data_[0].memoria_id_list_[1].costume_, main_.preset_data_[id].party_data_[0].memoria_id_list_[1].weapon_,
								 main_.preset_data_[id].party_data_[0].memoria_id_list_[2].costume_, main_.preset_data_[id].party_data_[0].memoria_id_list_[2].weapon_,
								 main_.preset_data_[id].party_data_[0].memoria_id_list_[3].costume_, main_.preset_data_[id].party_data_[0].memoria_id_list_[3].weapon_,
								 main_.preset_data_[id].party_data_[0].summon_id_, id, "チーム");
			save_id_count++;
		}
		else
		{
			QuestDataSystem quest_data_system = data_system.quest_data_system;
			int mission_id = quest_data_system.mission_id;

			// Outside arena battles, a main mission's id is replaced by the fixed value 1000
			// before the current party is sent.
			if (game_system_.data_system.battle_data_system.battle_type != BattleDataSystem.BATTLE_TYPE.ARENA && game_system_.data_system.mission_system.CheckMainMission(mission_id))
			{
				mission_id = 1000;
			}

			setPartyAPI_.end_api_ = StartQuest;
			setPartyAPI_.on_failed += OpenErrorPopup;
			// The final request sends the shown party, not party 0, together with the selected
			// preset index.
			setPartyAPI_.Request(mission_id, party_data_list_[select_party_].memoria_id_list_[0].costume_, party_data_list_[select_party_].memoria_id_list_[0].weapon_,
									party_data_list_[select_party_].memoria_id_list_[1].costume_, party_data_list_[select_party_].memoria_id_list_[1].weapon_,
									party_data_list_[select_party_].memoria_id_list_[2].costume_, party_data_list_[select_party_].memoria_id_list_[2].weapon_,
									party_data_list_[select_party_].memoria_id_list_[3].costume_, party_data_list_[select_party_].memoria_id_list_[3].weapon_,
									party_data_list_[select_party_].summon_id_, select_preset_, "チーム");
		}
    }
	/// <summary>
	/// End callback is EndApi, so a successful defense save goes straight to the fade and scene
	/// change.
	/// </summary>
	public void SetArenaDefenseParty()
	{
		setDefensePartyAPI_.end_api_ = EndApi;
		setDefensePartyAPI_.on_failed += OpenErrorPopup;

		// The local save copy is rebuilt from the selected party's four slots before the request,
		// whatever the outcome. The summon is not part of the defense party.
		game_system_.data_system.save_data.arena_defense_party.Clear();

		for (int i = 0; i < 4; i++)
		{
			UserDefenseParty data = new UserDefenseParty();
			data.costume_instance_id = party_data_list_[select_party_].memoria_id_list_[i].costume_;
			data.weapon_instance_id = party_data_list_[select_party_].memoria_id_list_[i].weapon_;
			game_system_.data_system.save_data.arena_defense_party.Add(data);
		}

		setDefensePartyAPI_.Request(party_data_list_[select_party_].memoria_id_list_[0].costume_, party_data_list_[select_party_].memoria_id_list_[0].weapon_,
									party_data_list_[select_party_].memoria_id_list_[1].costume_, party_data_list_[select_party_].memoria_id_list_[1].weapon_,
									party_data_list_[select_party_].memoria_id_list_[2].costume_, party_data_list_[select_party_].memoria_id_list_[2].weapon_,
									party_data_list_[select_party_].memoria_id_list_[3].costume_, party_data_list_[select_party_].memoria_id_list_[3].weapon_);
	}
	#endregion
	#region 選択ボタンから影響する動作
	/// <summary>
	/// ポップアップボタンを押した
	/// </summary>
	public void PushPopupButton()
	{
		game_system_.popup_system.Close();
	}
	/// <summary>
	/// エラーボップを押した
	/// </summary>
	public void PushErrorButton()
	{
		game_system_.button_system.state = ButtonState.Normal;
	}
	/// <summary>
	/// 戻る
	/// </summary>
	private void PushBackButton()
	{
		main_.back_button_.PushBackButton();
	}

	private void PushPresetRight()
	{
		// The current preset is saved before moving, so edits are kept. With five presets, index 4
		// wraps to 0.
		SavePreset(select_preset_);

		select_preset_++;

		if (select_preset_ >= main_.preset_data_.Count)
		{
			select_preset_ = 0;
		}
		// The page indicator is updated before the windows reload from the new preset.
		preset_page_list_.SetViewPage(select_preset_);
		LoadPreset(select_preset_);
	}
	private void PushPresetLeft()
	{
		SavePreset(select_preset_);

		select_preset_--;

		// Moving left from index 0 wraps to the last preset.
		if (select_preset_ < 0)
		{
			select_preset_ = main_.preset_data_.Count - 1;
		}
		preset_page_list_.SetViewPage(select_preset_);
		LoadPreset(select_preset_);
	}

	/// <summary>
	/// パーティーキャラクターのウィンドウ再セット（画像の再構築）
	/// </summary>
	public void SetPartyCharacter(UserEquipParam costume, UserEquipParam weapon, int window_id)
	{
		// Friend windows skip PushClear before the new costume and weapon are set.
		MenuPartyCharacterWindow window = character_window_[window_id];
		if (!window.memoria_.set_friend_)
		{
			window.PushClear();
		}
		window.SetMemoria(costume, weapon);
	}
	public void SetPartyId()
	{
		// Rebuilds the selected party's id list from the live window data, one entry per window in
		// window order. Slots holding a friend are stored with default ids, so friend equipment
		// never enters the saved lists.
		party_data_list_[select_party_].memoria_id_list_.Clear();
		foreach (var party_data in party_memoria_data_)
		{
			var data = new PartyMemoriaId();
			if (!party_data.set_friend_)
			{
				data.costume_ = party_data.costume_.instance_id;
				data.weapon_ = party_data.weapon_.instance_id;
			}
			party_data_list_[select_party_].memoria_id_list_.Add(data);
		}
	}
	public void LoadPreset(int preset_id)
	{
		// The windows are cleared even when preset_id is out of range, in which case nothing is
		// loaded or redrawn.
		AllCharacterClear();
		if (preset_id >= main_.preset_data_.Count) {
			return;
		}
		// Copies Clone() of each preset party into the same index of party_data_list_. Preset
		// parties past the end of party_data_list_ are ignored.
		for (int i = 0; i < main_.preset_data_[preset_id].party_data_.Count; i++)
		{
			if (party_data_list_.Count > i)
			{
				party_data_list_[i] = main_.preset_data_[preset_id].party_data_[i].Clone() ;
			}
		}
		SetPartyData(select_party_);
	}
	public void SavePreset(int preset_id)
	{
		// The selected party is refreshed from the windows before being copied into the preset.
		SetPartyId();
		if (preset_id >= main_.preset_data_.Count) {
			return;
		}
		for (int i = 0; i < main_.preset_data_[preset_id].party_data_.Count; i++)
		{
			if (party_data_list_.Count > i)
			{
				// Stores Clone() of each entry, not the entry itself, so later edits to
				// party_data_list_ go through a separate object.
				main_.preset_data_[preset_id].party_data_[i] = party_data_list_[i].Clone();
			}
		}
	}
	/// <summary>
	/// Parameterless form used as the back button's on_push_call_back_ outside defense editing.
	/// </summary>
	public void SavePreset()
	{
		SavePreset(select_preset_);
	}
	#endregion
	#region ポップアップ関連

	/// <summary>
	/// ガルド選択ポップアップを開く
	/// </summary>
	public void OpenSummonWindow(MenuPartyCharacterWindow chara_window)
	{
		/// 選択ボタンは押せないようにする
		summon_popup_.is_select_list_ = false;
		// Whichever window was pushed, the summon popup is opened for the first window's costume,
		// because only slot 0 carries a summon.
		main_.back_button_.SetWindow(true, ButtonState.Popup);
		main_.back_button_.call_back_ = CancelCallBack;
		summon_popup_.back_key_ = CancelCallBack;
		summon_popup_.Open(character_window_[0].memoria_.costume_, false, null);
	}
	/// <summary>
	/// アイコン選択ポップアップを開く
	/// </summary>
	public void OpenIconWindow(MenuPartyCharacterWindow chara_window, SelectWindowMode window_mode)
	{
		// Summon mode takes the separate popup. Every other mode uses the shared icon popup.
		if (window_mode == SelectWindowMode.Summon)
		{
			OpenSummonWindow(chara_window);
			return;
		}
		// Sends the current ids and the list of used items to the popup before it opens.
		SetUsingItem();

		// The slot is recorded so SelectCallBack knows which window to fill once the popup closes.
		select_window_id_ = chara_window.window_id;
		/// 選択ボタンは押せないようにする
		select_popup_.is_select_list_ = false;
		select_popup_.friend_call_back_ = OpemFollowWindow;
		// The follow button appears only for windows with friend_mode_, which Start sets on the
		// fourth window in normal battles.
		select_popup_.friend_button_.SetActive(chara_window.friend_mode_);
		main_.back_button_.SetWindow(true, ButtonState.Popup);
		main_.back_button_.call_back_ = CancelCallBack;
		select_popup_.back_key_ = CancelCallBack;
		select_popup_.Open(false, window_mode, IconWindowType.Normal, false);
	}
	public void OpemFollowWindow()
	{
		// Switches from the icon popup to the follow window for the same slot.
		OpenFollowWindow(character_window_[select_window_id_]);
		select_popup_.Close();
	}

	/// <summary>
	/// フォローウィンドウが開く
	/// </summary>
	public void OpenFollowWindow(MenuPartyCharacterWindow chara_window)
	{
		SetUsingItem();

		select_window_id_ = chara_window.window_id;
		main_.back_button_.SetWindow(true, ButtonState.Window);
		main_.back_button_.call_back_ = CancelCallBack;
		// Choosing a friend goes to FollowCallBack. Cancelling goes to FollowCancelCallBack, which
		// reopens the icon popup.
		this.follow_window_.call_back_ = FollowCallBack;
		this.follow_window_.cancel_call_back_ = FollowCancelCallBack;
		this.follow_window_.Open();
	}

	/// <summary>
	/// すでに使っているアイテムをセットする
	/// </summary>
	public void SetUsingItem()
	{
		SetPartyId();
		// Lists every non-zero costume and weapon across all parties, including the slot being
		// edited.
		select_popup_.using_item_.Clear();
		foreach (var party_data in party_data_list_)
		{
			foreach (var id in party_data.memoria_id_list_)
			{
				if (id.costume_ != 0)
				{
					UserEquipParam data = game_system_.data_system.user_param.get_costume_instance_data(id.costume_);
					select_popup_.using_item_.Add(data);
				}
				if (id.weapon_ != 0)
				{
					UserEquipParam data = game_system_.data_system.user_param.get_weapon_instance_data(id.weapon_);
					select_popup_.using_item_.Add(data);
				}
			}
		}
	}

	/// <summary>
	/// キャンセル押した！
	/// </summary>
	public void CancelCallBack()
	{
		// All three popups are closed whichever one is open. Each close hands FollowCloseCallBack,
		// which turns buttons back on.
		main_.back_button_.SetWindow(false, ButtonState.Popup);
		select_popup_.Close(FollowCloseCallBack);
		follow_window_.Close(FollowCloseCallBack);
		summon_popup_.Close(FollowCloseCallBack);
	}

	/// <summary>
	/// 選択した時のコールバック
	/// </summary>
	public void SelectCallBack(List<UserEquipParam> param)
	{
		main_.back_button_.SetWindow(false, ButtonState.Popup);
		select_popup_.Close(FollowCloseCallBack);

		// Only the first selected item is used.
		SelectUnit(param[0]);
	}

	/// <summary>
	/// ガルド選択した時のコールバック
	/// </summary>
	public void SelectSummonCallBack(List<WebClient.Struct.SummonData> param)
	{
		main_.back_button_.SetWindow(false, ButtonState.Popup);
		summon_popup_.Close(FollowCloseCallBack);

		SelectSummon(param[0]);
	}

	/// <summary>
	/// フォローを閉じる押した時のコールバック
	/// </summary>
	public void FollowCancelCallBack()
	{
		follow_window_.Close();
		// Reopens the icon popup in the mode it last had, for the same slot.
		OpenIconWindow(character_window_[select_window_id_], select_popup_.window_mode_);
	}

	/// <summary>
	/// フォロー決定ボタンを押した時のコールバック
	/// </summary>
	public void FollowCallBack(List<UserEquipParam> param)
	{
		main_.back_button_.SetWindow(false, ButtonState.Popup);
		follow_window_.Close(FollowCloseCallBack);

		// The friend flag is set before SetPartyCharacter, so the window skips PushClear, and
		// SetPartyId will store this slot as empty.
		character_window_[select_window_id_].memoria_.set_friend_ = true;

		SetPartyCharacter(param[0], param[1], select_window_id_);

		// Kept for SetTeamPower, which cannot find friend items through the user's own instance
		// lists.
		friend_param_ = param;

		SetTeamPower();
	}

	/// <summary>
	/// 動作をもどす
	/// </summary>
	public void FollowCloseCallBack()
	{
		game_system_.button_system.state = ButtonState.Normal;
	}

	/// <summary>
	/// ウィンドウの一覧にあるもの以外を外す
	/// </summary>
	public bool IsAlreadySet(UserEquipParam equip)
	{
		// Searches every party's id list, including the slot being edited, after SetPartyId has
		// run.
		if (equip.kind_ == MemoriaKind.Costume)
		{
			return party_data_list_.SelectMany(party_data => party_data.memoria_id_list_)
									.Any(party => party.costume_ == equip.instance_id);
		}

		return party_data_list_.SelectMany(party_data => party_data.memoria_id_list_)
								.Any(party => party.weapon_ == equip.instance_id);
	}

	/// <summary>
	/// OK callback of SelectUnit's caution popup. The item is taken off any other slot first, then
	/// conflicts are removed, and finally the item is put on this slot.
	/// </summary>
	public void ChangeEquipWithDetach(UserEquipParam new_equip, int slot) {
		game_system_.popup_system.Close();
		if (this.IsAlreadySet(new_equip)) {
			// ChangeEquipMemoria works on change_equip_param_, which SelectUnit set to this same
			// item before opening the popup.
			ChangeEquipMemoria();
		}
		// Only slot 0 has a summon. A new item that does not fit it removes the summon from the
		// party and the window.
		if (slot == 0) {
			if (NeedToDetachSummon(new_equip) != RequirementTuple.PairableResult.OK) {
				current_party.summon_id_ = 0;
				ResetSummon(character_window_[slot]);
			}
		}

		// If the new item does not fit the other half of the slot, that other half is removed. A
		// new costume removes the weapon, and a new weapon removes the costume.
		if (NeedToDetachEquip(new_equip, slot) != RequirementTuple.PairableResult.OK) {
			// 合わないのがコスチュームなら、ウェポンを外す
			if (new_equip.kind_ == MemoriaKind.Costume) {
				current_party.memoria_id_list_[slot].weapon_ = 0;
				character_window_[slot].ResetWeapon(true);
			}
			// ウェポンなら、コスチュームを外す
			else {
				current_party.memoria_id_list_[slot].costume_ = 0;
				character_window_[slot].ResetCostume();
			}
		}

		if (new_equip.kind_ == MemoriaKind.Costume) {
			character_window_[slot].SetCostumeIcon(new_equip, true);
		}
		else {
			character_window_[slot].SetWeaponIcon(new_equip, true);
		}

		SetTeamPower();
	}
	/// <summary>
	/// OK callback when a summon conflicts with slot 0. Each half of slot 0 that does not fit is
	/// removed, then the summon is set.
	/// </summary>
	public void DetachEquip(WebClient.Struct.SummonData selected_summon) {
		game_system_.popup_system.Close();

		// 一つ目のスロットのウェポンを確認
		UserEquipParam paired_costume = this.GetPairedEquip(MemoriaKind.Costume, 0);
		if ((paired_costume != null)
			&& (selected_summon.IsPairableWith(paired_costume.id) != RequirementTuple.PairableResult.OK)) {
			current_party.memoria_id_list_[0].weapon_ = 0;
			character_window_[0].ResetWeapon(true);
		}

		// 一つ目のスロットのコスチュームを確認
		UserEquipParam paired_weapon = this.GetPairedEquip(MemoriaKind.Weapon, 0);
		if ((paired_weapon != null)
			&& (selected_summon.IsPairableWith(paired_weapon.id) != RequirementTuple.PairableResult.OK)) {
			current_party.memoria_id_list_[0].costume_ = 0;
			character_window_[0].ResetCostume();
		}

		current_party.summon_id_ = selected_summon.summon_id;
		character_window_[0].SetSummonIcon(selected_summon);

		this.SetTeamPower();
	}
	/// <summary>
	/// 装備変更時にメモリアを変更する
	/// </summary>
	public void ChangeEquipMemoria()
	{
		// Clears the first slot, in party order, whose id matches change_equip_param_'s instance
		// id. The item is then put on the edited window, team power is updated, and the method
		// returns. Nothing changes when there is no match.
		int party_id = 0;
		foreach (var party_data in party_data_list_)
		{
			int equip_id = 0;
			for (int i = 0; i < party_data.memoria_id_list_.Count; i++)
			{
				//抜くウィンドウだった
				if (select_window_id_ == equip_id && select_party_ == party_id)
				{
					equip_id++;
					continue;
				}
				for (int j = 0; j < 4; j++)
				{
					bool is_change = false;
					PartyMemoriaId id_data = party_data_list_[party_id].memoria_id_list_[j];

					if (change_equip_param_.kind_ == MemoriaKind.Weapon)
					{
						if (id_data.weapon_ == change_equip_param_.instance_id)
						{
							id_data.weapon_ = 0;
							// Windows are reset only when the match is in the shown party, because
							// the windows display only that party.
							if (party_id == select_party_)
							{
								character_window_[j].ResetWeapon(true);
							}
							character_window_[select_window_id_].SetWeaponIcon(change_equip_param_, false);
							is_change = true;
						}
					}
					else
					{
						if (id_data.costume_ == change_equip_param_.instance_id)
						{
							id_data.costume_ = 0;
							if (party_id == select_party_)
							{
								character_window_[j].ResetCostume();
							}
							character_window_[select_window_id_].SetCostumeIcon(change_equip_param_, true);
							is_change = true;
						}
					}
					if (is_change == true)
					{
						SetTeamPower();
						return;
					}
				}
				equip_id++;
			}
			party_id++;
		}
	}
	/// <summary>
	/// 同じスロットで対になる装備を取得する
	/// </summary>
	private UserEquipParam GetPairedEquip(MemoriaKind kind, int slot_index) {
		// Returns the other half of the slot: a weapon for kind Costume and a costume for kind
		// Weapon. It returns null when that half's id is 0.
		PartyMemoriaId memoria_id = this.current_party.memoria_id_list_[slot_index];
		long id = (kind == MemoriaKind.Costume) ? memoria_id.weapon_ : memoria_id.costume_;
		if (id == 0) return null;

		return (kind == MemoriaKind.Costume) ? this.user_param.get_weapon_instance_data(id) : this.user_param.get_costume_instance_data(id);
	}
	private RequirementTuple.PairableResult NeedToDetachSummon(UserEquipParam in_data) {
		// No summon, or a summon id the user does not own, never forces a removal.
		if (this.current_party.summon_id_ == 0) {
			return RequirementTuple.PairableResult.OK;
		}

		WebClient.Struct.SummonData summon = this.user_param.get_summon_instance_data(this.current_party.summon_id_);
		if (summon == null) {
			return RequirementTuple.PairableResult.OK;
		}

		RequirementTuple.PairableResult result = summon.IsPairableWith(in_data.id);
		if (result != RequirementTuple.PairableResult.OK) {
			// When the new item fails against the summon, slot 0's existing partner is also
			// checked, and the two results are combined with Utility.Max.
			UserEquipParam slot_0_paired_equip = this.GetPairedEquip(in_data.kind_, slot_index: 0);
			if (slot_0_paired_equip != null) {
				result = Utility.Max(
					result,
					summon.IsPairableWith(slot_0_paired_equip.id));
			}
			return result;
		}

		return RequirementTuple.PairableResult.OK;
	}
	private RequirementTuple.PairableResult NeedToDetachEquip(UserEquipParam in_data, int slot_index) {
		UserEquipParam paired_equip = this.GetPairedEquip(in_data.kind_, slot_index);
		if (paired_equip == null) {
			return RequirementTuple.PairableResult.OK;
		}

		// Compatibility is checked in both directions, new item against partner and partner
		// against new item, and combined with Utility.Max.
		RequirementTuple.PairableResult switch_result = in_data.requirement.IsPairableWith(paired_equip.id);
		RequirementTuple.PairableResult equip_result = paired_equip.requirement.IsPairableWith(in_data.id);
		return Utility.Max(switch_result, equip_result);
	}
	private RequirementTuple.PairableResult NeedToDetachEquip(WebClient.Struct.SummonData summon) {
		// Checks the summon against both halves of slot 0. An empty half is skipped, so an empty
		// slot gives OK.
		RequirementTuple.PairableResult result = RequirementTuple.PairableResult.OK;

		UserEquipParam paired_costume = this.GetPairedEquip(MemoriaKind.Costume, 0);
		if (paired_costume != null) {
			result = summon.IsPairableWith(paired_costume.id);
		}

		UserEquipParam paired_weapon = this.GetPairedEquip(MemoriaKind.Weapon, 0);
		if (paired_weapon != null) {
			result = Utility.Max(result, summon.IsPairableWith(paired_weapon.id));
		}

		return result;
	}
	#region ウィンドウ変化
	/// <summary>
	/// キャラクター選択
	/// </summary>
	protected void SelectUnit(UserEquipParam in_data)
	{
		MenuPartyCharacterWindow window = character_window_[select_window_id_];
		// A friend in the window is replaced: the flag is cleared and the window emptied before
		// the player's own item goes in.
		if (window.memoria_.set_friend_)
		{
			window.memoria_.set_friend_ = false;
			window.PushClear();
		}

		// Ids must match the windows before the conflict and duplicate checks read
		// party_data_list_.
		SetPartyId();
		RequirementTuple.PairableResult requirement_result = this.NeedToDetachEquip(in_data, select_window_id_);
		if (select_window_id_ == 0) {
			requirement_result = Utility.Max(requirement_result, this.NeedToDetachSummon(in_data));
		}
		bool memoria_already_set = false;

		// Picking the item the window already holds only refreshes its icon and returns, so team
		// power is not recalculated.
		if (requirement_result == RequirementTuple.PairableResult.OK) {
			if (in_data.kind_ == MemoriaKind.Weapon)
			{
				if (window.memoria_.weapon_.instance_id == in_data.instance_id)
				{
					window.SetWeaponIcon(in_data, true);
					return;
				}
			}
			else if (in_data.kind_ == MemoriaKind.Costume)
			{
				if (window.memoria_.costume_.instance_id == in_data.instance_id)
				{
					window.SetCostumeIcon(in_data, true);
					return;
				}
			}
			memoria_already_set = IsAlreadySet(in_data);
		}

		// A conflict or an item used elsewhere opens a caution popup, and the change happens only
		// through its OK callback. The popup text names the conflict, and it defaults to a move
		// message.
		if (requirement_result != RequirementTuple.PairableResult.OK || memoria_already_set)
		{
			this.change_equip_param_ = in_data;
			game_system_.sound_ctrl.PlaySE("se_co_0005", false);
			game_system_.button_system.state = ButtonState.All;

			// Item and slot are captured now because select_window_id_ can change before OK is
			// pressed.
			var captured_equip_param = in_data;
			var captured_slot_index = this.select_window_id_;
			var popup_param = new PopupParam{
				header_text_key_ = "caution",
				popup_text_key_ = requirement_result switch {
					RequirementTuple.PairableResult.InvalidEquip => "detach_by_equip",
					RequirementTuple.PairableResult.InvalidCharacter => "detach_by_character",
				    _ => "move_equip" // defualt
				},
				popup_mode_ = PopupMode.Select,
				ok_call_back_ = () => this.ChangeEquipWithDetach(captured_equip_param, captured_slot_index),
				no_call_back_ = game_system_.popup_system.Close
			};
			game_system_.popup_system.param_ = popup_param; 
			game_system_.popup_system.OpenWindow();
		}
		else {
			if (in_data.kind_ == MemoriaKind.Weapon) {
				window.SetWeaponIcon(in_data, true);
			}
			else {
				window.SetCostumeIcon(in_data, true);
			}
		}

		// Runs even while the popup is open, so the shown power reflects the party before the
		// decision.
		this.SetTeamPower();
	}
	/// <summary>
	/// ガルド選択
	/// </summary>
	private void SelectSummon(WebClient.Struct.SummonData summon_data)
	{
		this.SetPartyId();
		var character_window = this.character_window_[0];  // Summon windows are only added to the first character window
		// An id of 0 or less means the summon is being removed.
		if (summon_data.summon_id <= 0) {
			this.ResetSummon(character_window);
			return;
		}

		// 外された場合のロールバック用
		var original_summon = this.user_param.get_summon_instance_data(this.party_data_list_[this.select_party_].summon_id_);
		// The new id is stored before the check. The No path below restores the old one, or clears
		// it if there was none.
		this.party_data_list_[this.select_party_].summon_id_ = summon_data.summon_id;

		if (this.NeedToDetachEquip(summon_data) != RequirementTuple.PairableResult.OK) {
			game_system_.sound_ctrl.PlaySE("se_co_0005", false);
			game_system_.button_system.state = ButtonState.All;

			var captured_summon = summon_data;
			var popup_param = new PopupParam{
				header_text_key_ = "caution",
				popup_text_key_ = "detach_by_summon",
				popup_mode_ = PopupMode.Select,
				ok_call_back_ = () => this.DetachEquip(captured_summon),
				no_call_back_ = () => {
					// 反映されているので戻す
					game_system_.popup_system.Close();
					if (original_summon != null) {
						this.party_data_list_[this.select_party_].summon_id_ = original_summon.summon_id;
						this.character_window_[0].SetSummonIcon(original_summon);
					}else {
						this.ResetSummon(this.character_window_[0]);
					}
				}
			};
			game_system_.popup_system.param_ = popup_param;
			game_system_.popup_system.OpenWindow();
		}
		else {
			character_window.SetSummonIcon(summon_data);
		}
	}
	/// <summary>
	/// 召喚獣を装備から外す
	/// </summary>
	private void ResetSummon(MenuPartyCharacterWindow unit_character_window) {
		// The selected party's summon id is always cleared, whichever window is passed in.
		this.party_data_list_[this.select_party_].summon_id_ = 0;
		unit_character_window.ResetSummon();
	}
	#endregion
	#endregion
	#region パーティタブの選択
	/// <summary>
	/// パーティタブ選択
	/// </summary>
	/// <param name="id"></param>
	public void PushPartyTab(int id)
	{
		UnityEngine.Debug.Log("PushPartyTab = " + id);

		// Every tab is told the chosen id so it can set its own active state.
		foreach (var tab in party_tab_)
		{
			tab.SetTabActive(id);
		}

		// The party being left is saved from the windows before they are cleared and the new party
		// is shown.
		SetPartyId();

		foreach (MenuPartyCharacterWindow window in character_window_)
		{
			window.ResetSummon();
			window.PushClear();
		}

		SetPartyData(id);
	}

	#region パーティセット
	/// <summary>
	/// 取得したパーティデータをキャラウィンドウ、召喚獣ウィンドウにセットする。
	/// </summary>
	public void SetPartyData(int id)
	{
		// First pass: for each slot in every party with both ids set, the ids are written onto the
		// user's character record. The record is found by matching the costume's character id.
		// Slots missing either id are skipped.
		foreach (var partyData in this.party_data_list_) {
			foreach (var id_pair in partyData.memoria_id_list_) {
				if (id_pair.costume_ == 0 || id_pair.weapon_ == 0) {
					continue;
				}

				var costume = this.game_system_.data_system.user_param.get_costume_instance_data(id_pair.costume_);
				var costume_dict = this.game_system_.data_system.dictionary_data_system.GetCostumeDictionary(costume.id);
				var character_id = costume_dict.character_id_;
				foreach (var user_character_param in this.game_system_.data_system.user_param.character_param) {
					if (user_character_param.character_id == character_id) {
						user_character_param.instance_costume_id = id_pair.costume_;
						user_character_param.instance_weapon_id = id_pair.weapon_;
						break;
					}
				}
			}
		}

		var index = 0;
		// Second pass: fills the windows from the chosen party, using a fresh UserEquipParam for
		// each id of 0.
		foreach (var id_pair in this.party_data_list_[id].memoria_id_list_) {
			var weapon = new UserEquipParam();
			if (id_pair.weapon_ != 0) {
				weapon = game_system_.data_system.user_param.get_weapon_instance_data(id_pair.weapon_);
			}
			var costume = new UserEquipParam();
			if (id_pair.costume_ != 0) {
				costume = game_system_.data_system.user_param.get_costume_instance_data(id_pair.costume_);
			}
			this.SetPartyCharacter(costume, weapon, index);

			index++;
		}

		var summon_id = this.party_data_list_[id].summon_id_;
		// select_party_ must be updated before SelectSummon, because SelectSummon writes the
		// summon id into the selected party.
		this.select_party_ = id;

		if (summon_id != 0) {
			var summon = this.game_system_.data_system.user_param.get_summon_instance_data(summon_id);
			if (summon != null) {
				// Reapplying the summon goes through the normal check, so a conflict here can open
				// the caution popup.
				this.SelectSummon(summon);
			}
		}
		this.SetTeamPower();
	}
	#endregion
	/// <summary>
	/// キャラクターをすべて外す
	/// </summary>
	public void AllCharacterClear()
	{
		// Each window is emptied. Each ResetSummon call also zeros the selected party's summon id.
		foreach (MenuPartyCharacterWindow window in character_window_)
		{
			ResetSummon(window);
			window.PushClear();
		}
	}
	#endregion
	#region MenuMainBase
	/// <summary>
	/// スタート
	/// </summary>
	protected void Start()
	{
		/// ボタン設定
		game_system_.button_system.state = ButtonState.All;
		game_system_.button_system.back_key.enabled = true;
		// The handler pushed here is popped in EndCoroutine.
		game_system_.button_system.back_key.Push(PushBackButton);

		arena_system_ = game_system_.data_system.arena_system;

		game_system_.data_system.menu_system.follow_id_ = string.Empty;

		/// メインの取得
		main_ = MenuMainBase.current_scene_main as PartyMain;
		// Shares PartyMain's list, so edits survive until EndCoroutine clears it.
		party_data_list_ = main_.party_data_list_;
		// On back, normal editing saves into the current preset. Defense editing only copies the
		// windows into the selected party.
		if (!game_system_.data_system.arena_system.defense_team)
		{
			
			main_.back_button_.on_push_call_back_ = SavePreset;
		}
		else
		{
			main_.back_button_.on_push_call_back_ = SetPartyId;

			//アリーナの現セーブデータがなければ
			if (game_system_.data_system.save_data.arena_defense_party.Count < 4)
			{
				// A saved defense party with fewer than four entries is rebuilt from the selected
				// party's four slots.
				game_system_.data_system.save_data.arena_defense_party.Clear();

				for (int i = 0; i < 4; i++)
				{
					UserDefenseParty data = new UserDefenseParty();
					data.costume_instance_id = party_data_list_[select_party_].memoria_id_list_[i].costume_;
					data.weapon_instance_id = party_data_list_[select_party_].memoria_id_list_[i].weapon_;
					game_system_.data_system.save_data.arena_defense_party.Add(data);
				}
			}
		}
		// Back-button save-on-exit goes through OutSaveParty.
		main_.back_button_.save_out_call_back_ = OutSaveParty;

		/// パーティ情報の取得
		var user_param_ = game_system_.data_system.user_param;
		user_param_.select_party_id = 0;

		/// キャラクターウィンドウをセット
		for (int i = 0; i < 4; i++)
		{
			// Four windows are spawned in a row. For example, x = -300 with a spacing of 200
			// places them at -300, -100, 100 and 300.
			Transform transform_ = pool_system.Spawn("Menu", character_window_prefab_, new Vector3(), new Quaternion(), this.gameObject.transform);
			transform_.localPosition = new Vector3(leader_character_pos_.x + (i * leader_character_space_), leader_character_pos_.y, 0.0f);
			transform_.localScale = Vector3.one;

			/// 読み込みと初期化
			MenuPartyCharacterWindow window_script = transform_.GetComponent<MenuPartyCharacterWindow>();
			window_script.SetId(i);
			window_script.call_Back_ = OpenIconWindow;
			window_script.clear_call_back_ = SetTeamPower;
			window_script.party_window_ = this;
			window_script.character_resouces.Init();
			character_window_.Add(window_script);

			/// データ登録
			party_memoria_data_.Add(window_script.memoria_);
		}

		// The popups are created after the windows and before any data is loaded into them.
		InitSelectPopup();
		InitFollowPopup();
		InitSummonPopup();

		start_button_.gameObject.SetActive(false);
		cost_button_.gameObject.SetActive(false);
		// The drop list button shows outside arena battles and preset editing. The rival detail
		// button shows only for arena attacks that are not boss fights.
		mission_button_.gameObject.SetActive(!battle_data_system.is_arena_battle && !game_system_.data_system.menu_system.set_preset_);
		arena_button_.gameObject.SetActive(battle_data_system.is_arena_battle && !arena_system_.defense_team && (arena_system_.Enemy_Type != ArenaSystem.ENEMY_TYPE.kBOSS));

		if (!battle_data_system.is_arena_battle)
		{
			cost_button_.text_localizer.SetText(game_system_.text_manager.GetTextData("party_start_button").text);

			int mission_id = game_system_.data_system.quest_data_system.mission_id;
			int stamina = 0;
			// Outside preset editing, the cost button shows the section's stamina, or the
			// speed-run area's stamina. Preset editing shows a plain start button instead.
			if (!game_system_.data_system.menu_system.set_preset_)
			{
				if (game_system_.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.NORMAL)
				{
					if (game_system_.data_system.mission_system.CheckMainMission(mission_id))
					{
						stamina = game_system_.data_system.dictionary_data_system.GetSectionDataDictionary(mission_id).stamina;
					}
					else if (game_system_.data_system.mission_system.CheckEventMission(mission_id))
					{
						stamina = game_system_.data_system.mission_system.GetEventSectionDataDictionary(mission_id).stamina;
					}
					else
					{
						stamina = game_system_.data_system.mission_system.GetAdventSectionDataDictionary(mission_id).stamina;
					}
				}
				else if (game_system_.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
				{
					if (game_system_.data_system.speedrun_system.flee_flag == 1) stamina = 0;
					else stamina = game_system_.data_system.speedrun_system.area_data_list[game_system_.data_system.speedrun_system.select_area_data].stamina;
				}


				cost_button_.gameObject.SetActive(true);
				cost_button_.Initialize(PushCostButton, CommonCostUI.CostKind.Stamina, stamina);
			}
			else
			{
				start_button_.gameObject.SetActive(true);
				start_button_text_.text = game_system_.text_manager.GetTextData("party_start_button_arena").text;
			}
		}
		else
		{
			if (!game_system_.data_system.arena_system.defense_team && !game_system_.data_system.menu_system.set_preset_)
			{
				cost_button_.gameObject.SetActive(true);
				cost_button_.text_localizer.SetText(game_system_.text_manager.GetTextData("party_start_button").text);
				// An arena attack shows a cost of one arena point.
				cost_button_.Initialize(PushCostButton, CommonCostUI.CostKind.ArenaStamina, 1);
			}
			else //defense
			{
				start_button_.gameObject.SetActive(true);
				start_button_text_.text = game_system_.text_manager.GetTextData("party_start_button_arena").text;
			}
		}

		select_preset_ = main_.select_preset_;
		// Preset arrows and pages are hidden when there are no presets or when editing the defense
		// team. A speed run loads the preset but also hides the navigation.
		if (main_.preset_data_.Count == 0 || game_system_.data_system.arena_system.defense_team)
		{
			left_button_.SetActive(false);
			right_button_.SetActive(false);
			preset_page_list_.gameObject.SetActive(false);
			SetPartyData(select_party_);
		}
		else if (game_system_.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
		{
			left_button_.SetActive(false);
			right_button_.SetActive(false);
			preset_page_list_.gameObject.SetActive(false);
			LoadPreset(select_preset_);
		}
		else
		{
			left_button_.SetActive(true);
			right_button_.SetActive(true);
			preset_page_list_.gameObject.SetActive(true);
			LoadPreset(select_preset_);
		}

		/// パーティタブの設定
		if (battle_data_system.is_dungeon_battle)
		{
			int id = 0;
			foreach (var tab in party_tab_)
			{
				tab.gameObject.SetActive(true);
				tab.Init(PushPartyTab, id);
				id++;
			}
		}

		/// フォローボタンとリーダーボタンの設定
		character_window_[0].leader_mode_ = true;
		if (battle_data_system.is_normal_battle && !menu_system.set_preset_)
		{
			character_window_[3].friend_mode_ = true;
		}

		if (!game_system_.data_system.user_param.avatar_enable)
		{
			avatar_text_.text = game_system_.text_manager.GetTextData("party_avatar_button_off").text;
		}
		else
		{
			avatar_text_.text = game_system_.text_manager.GetTextData("party_avatar_button_on").text;
		}

		// The page list is built from the preset count, then shows the selected preset.
		preset_page_list_.CreateList(main_.preset_data_.Count);
		preset_page_list_.SetViewPage(select_preset_);
	}

	/// <summary>
	/// The flag from the cost button is not used, and every press goes through the full start
	/// checks.
	/// </summary>
	private void PushCostButton(bool function_state)
	{
		PushStartButton();
	}


	/// <summary>
	/// 選択ポップアップの初期化処理
	/// </summary>
	private void InitSelectPopup()
	{
		select_popup_ = pool_system.Spawn<MenuIconWindow>("Menu", select_popup_prefab_, this.gameObject.transform);
		select_popup_.Init(null, null);
		select_popup_.call_back_ = SelectCallBack;

		select_popup_.transform.localScale = new Vector3(1.0f, 0.0f);
	}

	/// <summary>
	/// 選択ポップアップの初期化処理
	/// </summary>
	private void InitSummonPopup()
	{
		summon_popup_ = pool_system.Spawn<MenuSummonIconWindow>("Menu", summon_popup_prefab_, this.gameObject.transform);
		summon_popup_.Init(null);
		summon_popup_.call_back_ = SelectSummonCallBack;

		summon_popup_.transform.localScale = new Vector3(1.0f, 0.0f);
	}

	/// <summary>
	/// 選択ポップアップの初期化処理
	/// </summary>
	private void InitFollowPopup()
	{
		follow_window_ = pool_system.Spawn<MenuPartyFollowWindow>("Menu", follow_window_prefab_, this.gameObject.transform);

		follow_window_.transform.localScale = new Vector3(1.0f, 0.0f);
	}

	/// <summary>
	/// ドロップ一覧ポップアップを開く
	/// </summary>
	public void PushMissionButton()
	{
		// Spawns a new drop window under this object on each press. MissionWindowCallBack despawns
		// it.
		drop_window_ = pool_system.Spawn("Menu", drop_window_prefab_, new Vector3(), new Quaternion(), gameObject.transform);
		drop_window_.localPosition = Vector3.zero;
		drop_window_.localScale = new Vector3(1.0f, 0.0f, 1.0f);

		int mission_id = game_system_.data_system.quest_data_system.mission_id;
		MissionDropWindow d_window = drop_window_.GetComponent<MissionDropWindow>();
		d_window.callBack_button = MissionWindowCallBack;

		// For this dictionary kind, the enemy info is requested once and then reused from the
		// cache. Other kinds build the window from the mission id alone.
		if (Seven.GetDictionaryKind(mission_id) == 42)
		{
			//既にあったら
			if (dungeon_info_list_.Count != 0)
			{
				// Takes three digits of the decimal mission id starting at position 4, so 1234567
				// gives "567" and then 567. This needs at least seven digits.
				d_window.SetAllEnemyPlate(dungeon_info_list_, true, "drop_details", int.Parse(mission_id.ToString().Substring(4, 3)), still_num_);
			}
			else
			{
				// Buttons stay off until the response arrives and fills the cache.
				game_system_.button_system.state = ButtonState.Off;
				dungeonGetEnemyInfoAPI api = new dungeonGetEnemyInfoAPI();
				api.on_succeeded += delegate (WebClient.API.dungeon.getEnemyInfoResponse in_response)
				{
					dungeon_info_list_ = in_response.area_list;
					still_num_ = in_response.still_remaining;
					game_system_.button_system.state = ButtonState.All;
					d_window.SetAllEnemyPlate(in_response.area_list, true, "drop_details", int.Parse(mission_id.ToString().Substring(4, 3)), still_num_);
				};
				// Integer division drops the last two digits: 1234567 becomes 12345.
				int area_id = mission_id / 100;
				api.Request(area_id);
			}
		}
		else
		{
			d_window.SetData(mission_id, true);
		}
	}
	public void MissionWindowCallBack(GameObject obj)
	{
		pool_system.Despawn("Menu", obj.transform);

	}
	public void SetQuestPartyData()
	{
		// The battle summon list, the party list, the friend data and the avatars are rebuilt from
		// scratch for every party entry.
		game_system_.data_system.battle_data_system.summon_list_.Clear();
		// The old friend object's avatar character id is set to -1 before a new FriendData
		// replaces it.
		user_param.friend_data.reader_avatar_data.character_id = -1;
		game_system_.data_system.user_param.friend_data = new FriendData();
		avatar_list.Clear();

		game_system_.data_system.battle_data_system.party_data_list_.Clear();
		foreach (PartyMemoriaIdList party in party_data_list_)
		{
			//ガルド
			WebClient.Struct.SummonData summon = new WebClient.Struct.SummonData();
			if (party.summon_id_ != 0)
			{
				summon = game_system_.data_system.user_param.get_summon_instance_data(party.summon_id_);
			}
			game_system_.data_system.battle_data_system.summon_list_.Add(summon);

			PartyMemoriaIdList memoria_list = new PartyMemoriaIdList();
			memoria_list.summon_id_ = party.summon_id_;
			foreach (PartyMemoriaId memoria in party.memoria_id_list_)
			{
				PartyMemoriaId set_memoria = new PartyMemoriaId();
				set_memoria.weapon_ = memoria.weapon_;
				set_memoria.costume_ = memoria.costume_;
				memoria_list.memoria_id_list_.Add(set_memoria);

				if (set_memoria.costume_ != 0)
				{
					//コスチュームからアバターを取得
					int costume_id = game_system_.data_system.user_param.get_costume_instance_data(set_memoria.costume_).id;
					int character_id = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(costume_id).character_id_;
					//アバターを装着している
					if (game_system_.data_system.user_param.avatar_enable)
					{
						avatar_list.Add(game_system_.data_system.user_param.get_avatar_data(character_id));
					}
					//保持して居ない
					else
					{
						int enable_costume_id = game_system_.data_system.user_param.get_costume_instance_data(memoria.costume_).id;
						AvatarParam  user_avatar = game_system_.data_system.dictionary_data_system.GetCostumesetDictionary(enable_costume_id).GetAvatarParam();
						avatar_list.Add(user_avatar);
					}
				}
			}
			//友達アバター
			foreach (PartyMemoriaData memoria_data in party_memoria_data_)
			{
				if (memoria_data.set_friend_)
				{
					FriendData friend_data = game_system_.data_system.user_param.friend_data;
					friend_data.friend_id = game_system_.data_system.menu_system.follow_id_;

					AvatarParam avatar = game_system_.data_system.dictionary_data_system.GetCostumesetDictionary(memoria_data.costume_.id).GetAvatarParam();
					avatar_list.Add(avatar);
					friend_data.reader_avatar_data = avatar;
					friend_data.reader_equip_weapon_data = memoria_data.weapon_.Clone();
					friend_data.reader_equip_costume_data = memoria_data.costume_.Clone();
				}
			}

			game_system_.data_system.battle_data_system.party_data_list_.Add(memoria_list);
		}
	}

    public void PushArenaDetail()
    {
        // The chosen enemy's id, party and full record are copied to the arena system before the
        // rival info is requested.
        arena_system_.select_enemy_id = arena_system_.enemy_list[arena_system_.select_enemy].id_;
        arena_system_.select_enemy_party = arena_system_.enemy_list[arena_system_.select_enemy].param_;
        arena_system_.select_enemy_base_data = arena_system_.enemy_list[arena_system_.select_enemy];

        game_system_.button_system.state = ButtonState.Off;
        rival_list_API_.on_succeeded += RivalSucceeded;
        rival_list_API_.Request(arena_system_.select_enemy_id);
    }

    private void RivalSucceeded(WebClient.API.arena.getRivalInfoResponse res)
    {
        // The handler removes itself, so repeated presses do not open several windows for one
        // response.
        rival_list_API_.on_succeeded -= RivalSucceeded;
        OpenPartyDetail(arena_system_.enemy_list[arena_system_.select_enemy], true);
    }

    private void OpenPartyDetail(ArenaEnemyData in_data,bool is_arena)
    {
        Transform detail_transform = game_system_.pool_system.Spawn("Menu", detail_new_prefab_, Vector3.zero, Quaternion.identity, this.transform);
        // The y offset cancels this object's local y, and the y scale starts at 0.
        detail_transform.localPosition = new Vector3(0f, -this.transform.localPosition.y, 0f);
        detail_transform.localScale = new Vector3(1f, 0f, 1f);
        arena_window_ = detail_transform.GetComponent<ArenaPvpNewDetailWindow>();
        // The close callback despawns the window and turns buttons back on.
        arena_window_.close_callback += PushArenaEnd;
        if (is_arena)
        {
            arena_window_.SetDetail(in_data);
        }
        else
        {
            arena_window_.SetDetail(in_data, "go_party");
        }
    }

    private void PushPartyButton()
    {
        // Builds the player's own party in the enemy-data shape. Only windows whose costume and
        // weapon both have an id above 0 are included, and the window opens with the "go_party"
        // option.
        ArenaEnemyData data = new ArenaEnemyData();
        data.name_ = game_system_.data_system.user_param.user_name;
        foreach (PartyMemoriaData memoria_data in party_memoria_data_)
        {
            if (memoria_data.costume_.id > 0 && memoria_data.weapon_.id > 0)
            {
                ArenaEnemySoloData solo_data = new ArenaEnemySoloData();
                solo_data.weapon_ = memoria_data.weapon_;
                solo_data.costume_ = memoria_data.costume_;
                data.param_.Add(solo_data);
            }
        }

        OpenPartyDetail(data, false);
    }


    private void PushArenaEnd()
    {
        arena_window_.close_callback -= PushArenaEnd;
        game_system_.pool_system.Despawn("Menu", arena_window_.gameObject.transform);
        arena_window_ = null;
        game_system_.button_system.state = ButtonState.Normal;

    }

    public void SetTeamPower()
    {
        // Each window's instance ids are looked up again through the user's lists, giving one
        // costume and one weapon per window.
        List<UserEquipParam> weapon_list = party_memoria_data_
            .Select(data => user_param.get_weapon_instance_data(data.weapon_.instance_id))
            .ToList();

        List<UserEquipParam> costume_list = party_memoria_data_
            .Select(data => user_param.get_costume_instance_data(data.costume_.instance_id))
            .ToList();

        // The first window marked as a friend gets friend_param_ in place of the lookups, which
        // cannot resolve friend items.
        for (int i = 0; i < character_window_.Count; i++) {
            if (!character_window_[i].memoria_.set_friend_) {
                continue;
            }

            costume_list[i] = this.friend_param_[0];
            weapon_list[i] = this.friend_param_[1];
            break;
        }

        // The power is computed with no summon, so the label ignores the summon.
        var team = new Team(null, costume_list, weapon_list);
        var team_cp = Seven.GetTeamCombatPower(team);
        this.team_pow_label_.text = team_cp.ToString();
    }

    [SerializeField]
    private UILabel team_pow_label_;

    /// <summary>
    /// Back-button save path: validates all parties and then saves under a loading screen. Because
    /// save_out_ is set, StartQuest leaves to the back scene instead of starting a battle.
    /// </summary>
    public void OutSaveParty()
    {
        party_count_ = 0;
        SetPartyId();
        var team_validation_result = this.ValidateTeam(this.party_data_list_);
        if (team_validation_result != Validation.TeamValidationResult.OK) {
            this.OpenValidateTeamPopup(
                result: team_validation_result,
                fixed_text: game_system_.text_manager.GetTextData("party_check_top").text);
            return;
        }

        game_system_.loading.play();
        save_out_ = true;

        main_.select_preset_ = select_preset_;

        // Defense editing sends the defense party through Coroutine. Everything else runs the
        // preset chain ending in StartQuest.
        if (game_system_.data_system.arena_system.defense_team)
        {
            SetQuestPartyData();
            Enumerator_ = Coroutine("Menu_Arena", true);
            game_system_.coroutine_manager.Run(Enumerator_);
        }
        else SetParty();
    }

	#endregion
	#endregion
}
