// The engine's part in starting the game: the Boot scene's objects (BootMain, the game-system prefab) and the scene table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	/// <summary>
	/// Unity starts the game by loading the Boot scene: this makes its objects, as the scene and the game-system
	/// prefab (not written here) would, and fills the engine's scene table with each scene's root component.
	/// </summary>
	public static partial class Boot
	{
		/// <summary>
		/// Scene name -> the class of its root component, and the root object's name where the code finds it by another
		/// name than the class's. Where a scene's root only holds references and a state controller drives the scene,
		/// the controller is the root (the scene's other objects hang under it); a further row of the same scene is
		/// a further root object of it, one that the first doesn't refer to. Quest, Battle and Adventure are each a
		/// SceneState, which makes the part that the quest's scene list names from its prefabs (prefab_table_).
		/// </summary>
		static readonly string[,] scene_table_ =
		{
			{ "Boot",					"BootMain",								"" },
			{ "Init",					"Boot.BootStateCtrl",					"" },
			{ "Title",					"TitleStateCtrl",						"" },
			{ "Opening",				"OpeningStateCtrl",						"" },
			{ "Loading",				"LoadingStateCtrl",						"" },
			{ "Tutorial",				"Tutorial.TutorialScene",				"" },
			{ "ClearCache",				"ClearCacheStateCtrl",					"" },
			{ "Home",					"HomeMain",								"" },
			{ "LoginBonus",				"LoginBonusMain",						"" },
			{ "Quest",					"SceneState",							"" },
			{ "Battle",					"SceneState",							"" },
			{ "Adventure",				"SceneState",							"" },
			{ "QuestResult",			"QuestResultStateCtrl",					"" },
			{ "SpeedrunResult",			"SpeedrunResultStateCtrl",				"" },
			{ "ArenaResult",			"ArenaResultStateCtrl",					"" },
			{ "BossArenaResult",		"BossArenaResultStateCtrl",				"" },
			{ "ArenaLoad",				"ArenaLoadStateCtrl",					"" },
			{ "Empty",					"UnityEngine.Transform, UnityEngine",	"Empty" },
			{ "Menu_Album",				"MenuMainBase",							"" },	// the album's menu main (AlbumMain is none), whose state manager AlbumMain takes
			{ "Menu_Album",				"AlbumMain",							"" },
			{ "Menu_Arena",				"ArenaMain",							"" },
			{ "Menu_Challenge",			"ChallengeMain",						"MenuChallengeMain" },
			{ "Menu_Episode",			"EpisodeMain",							"" },
			{ "Menu_Follow",			"Follow.FollowMain",					"" },
			{ "Menu_Follow",			"Follow.FollowStateCtrl",				"" },
			{ "Menu_Gacha",				"MenuGachaMain",						"" },
			{ "Menu_Lose",				"LoseMain",								"" },
			{ "Menu_Mailbox",			"MailboxMain",							"" },
			{ "Menu_Member",			"MemberMain",							"" },
			{ "Menu_Memoria",			"MenuMemoria.MemoriaMain",				"" },
			{ "Menu_Mission",			"MissionMain",							"" },
			{ "Menu_Option",			"OptionMain",							"" },
			{ "Menu_Party",				"PartyMain",							"" },
			{ "Menu_Party",				"UICamera,NGUI",						"UICamera" },
			{ "Menu_Piece",				"PieceMain",							"" },
			{ "Menu_Present",			"PresentMain",							"" },
			{ "Menu_Profile",			"ProfileMain",							"" },
			{ "Menu_Raid",				"RaidStateCtrl",						"" },
			{ "Menu_Shop",				"ShopMain",								"" },
			{ "Menu_Speedrun_Strategy",	"StrategyMain",							"" },
			{ "Menu_Speedrun_Top",		"SpeedrunMain",							"" },
			{ "Menu_Speedrun_Top",		"SpeedrunTopStateCtrl",					"" },
			{ "Menu_Synthesis",			"SynthesisMain",						"" },
			{ "Menu_ViewCharacter",		"CharacterViewMain",					"" },
		};

		/// <summary>
		/// The prefabs that a scene's object holds in a field, where the screen's own start takes a component from the
		/// prefab: the object's class, its field (a.b: the field b of the object that its field a holds), and the classes
		/// of the components on the prefab's root object (one of another assembly than the game's after a comma), or the
		/// class of the asset (a text).
		/// </summary>
		static readonly string[,] prefab_table_ =
		{
			{ "SceneState",						"prefab_quest_main_",		"QuestMain QuestStateCtrl" },
			{ "SceneState",						"prefab_battle_main_",		"BattleMain" },
			{ "SceneState",						"prefab_adventure_main_",	"AdventureMain AdventureStateCtrl" },
			{ "QuestCtrl",						"prefab_event_ctrl_",		"QuestEventCtrl QuestEventLoadCtrl QuestEventPlayCtrl QuestEventLuaCtrl" },	// the quest map's events
			{ "QuestResultMain",				"prefab_mission_result_",	"MissionResultCtrl" },	// the quest result's panels
			{ "QuestResultMain",				"prefab_mission_pay_",		"MissionPayCtrl" },
			{ "QuestResultMain",				"prefab_mission_retry_",	"MissionRetryCtrl" },
			{ "ResultGetReward",				"rank_up_effect_prefab_",	"ParticleCtrl" },
			{ "FadeEffectCtrl",					"fade_effect_prefab_",		"FadeEffect" },	// the quest's and floor's ends, and a failure
			{ "FadeEffectCtrl",					"failure_effect_prefab_",	"FadeEffect" },
			{ "FadeEffectCtrl",					"floor_effect_prefab_",		"FadeEffect" },
			{ "MessageCtrl",					"prefab_balloon_l_",		"BalloonObj" },	// the message window's parts, which its start (init) spawns
			{ "MessageCtrl",					"prefab_balloon_s_",		"BalloonObj" },
			{ "MessageCtrl",					"prefab_menu_button_",		"QuestMenu" },
			{ "MessageCtrl",					"prefab_message_",			"MessageObj" },
			{ "MessageCtrl",					"prefab_message_button_log_",	"MessageButton" },
			{ "MessageCtrl",					"prefab_message_button_skip_",	"MessageButton" },
			{ "MessageCtrl",					"prefab_message_log_",		"MessageLog" },
			{ "MessageCtrl",					"prefab_select_",			"MessageSelect" },
			{ "MessageLog",						"prefab_item_",				"MessageLogItem" },
			{ "MessageSelect",					"prefab_item_",				"MessageSelectItem" },
			{ "MenuMainBase",					"board_",					"CreateNameBoard" },
			{ "CreateNameBoard",				"name_board_",				"MenuNameBoard" },
			{ "CreateNameBoard",				"home_button_",				"MenuHomeButton" },
			{ "CreateNameBoard",				"stamina_",					"MenuStatusBar" },
			{ "CreateNameBoard",				"battle_point_",			"MenuStatusBar" },
			{ "CreateNameBoard",				"jem_",						"MenuStatusBar" },
			{ "ShopInitializer",				"full_shop_window_",		"ShopWindowManager" },
			{ "ShopInitializer",				"shop_window_",				"ShopSaleList" },
			{ "ShopStateCtrl",					"shop_fade_",				"UIPanel,NGUI" },
			{ "ShopTabManager",					"tab_buton_obj_",			"ShopTabButton" },
			{ "ShopSaleList",					"sale_prefab_",				"ShopSalePlate" },
			{ "ShopSalePlate",					"common_icon_",				"MenuCommonIcon" },
			{ "SaleListBase",					"shop_check_window_",		"ShopCheckWindow" },
			{ "SaleListBase",					"shop_end_window_",			"ShopEndWindow" },
			{ "SaleListBase",					"shop_failure_window_",		"ShopNotEnoughPopUp" },
			{ "ShopStateCtrl",					"shop_failed_popup_",		"PayCancelWindow" },
			{ "ShopCheckWindow",				"menu_window_base_prefab_",	"MenuWindowBase" },
			{ "ShopCheckWindow",				"icon_prefab_",				"MenuCommonIcon" },
			{ "MenuMemoria.MemoriaMain",		"fade_prefab_",				"MenuFade" },
			{ "MenuMemoria.MemoriaMain",		"menu_name_prefab_",		"MenuNameBoard" },
			{ "MenuMemoria.MemoriaMain",		"menu_home_prefab_",		"MenuHomeButton" },
			{ "MenuMemoria.MemoriaMain",		"figure_prefab_",			"FigureCtrl" },
			{ "MenuMemoria.MemoriaMain",		"tab_prefab_",				"MenuMemoria.MemoriaTabManager" },
			{ "MenuMemoria.MemoriaMain",		"check_popup_prefab_",		"MenuMemoria.MemoriaCheckWindow" },
			{ "MenuMemoria.MemoriaMain",		"dismantle_popup_prefab_",	"MenuMemoria.MemoriaDismantleWindow" },
			{ "MenuMemoria.MemoriaTabManager",	"info_button_prefab_",		"MenuMemoria.MemoriaInfoButton" },
			{ "MenuMemoria.MemoriaMain",		"info_button_prefab_",		"OpenInfoButton" },
			{ "OpenInfoButton",					"detail_window_prefab_",	"WeaponWindowManager" },
			{ "WeaponWindowManager",			"window_prefab_",			"EquipDetailWindow" },
			{ "FigureCtrl",						"prefab_figure_model_",		"FigureModel" },
			{ "Follow.FollowMain",				"follow_main_window_prefab_",	"Common.UI.TabManagerForSpawn FollowStatus" },
			{ "Follow.FollowMain",				"follow_settings_prefab_",	"Follow.FollowSettings" },
			{ "Follow.FollowMain",				"found_window_prefab_",		"FoundWindow" },
			{ "Follow.FollowMain",				"detail_window_prefab_",	"PlayerDetailWindow" },
			{ "FollowListControll",				"element_controller_.object_to_spawn_",	"FollowPlate" },	// a player's plate of a follow list
			{ "SpeedrunTopStateCtrl",			"speedrun_top_window_",		"SpeedrunTopWindow" },
			{ "SpeedrunTopWindow",				"help_button_refab_",		"GuidanceLauncher" },
			{ "SpeedrunTopWindow",				"drop_item_detail_window_prefab_",	"MissionDropWindow" },
			{ "SpeedrunTopWindow",				"element_controller_.object_to_spawn_",	"SpeedrunDifficultyButton" },	// a floor of the tower's list
			{ "SpeedrunDifficultyButton",		"common_icon_prefab_",		"MenuCommonIcon" },
			{ "ExpResultCtrl",					"rank_up_effect_prefab_",	"ParticleCtrl" },			// the arena result's rank-up effect
			{ "PointResultCtrl",				"point_prefab_",			"ResultPointItemPlate" },	// an item of the arena result's points
			{ "ArenaReslutMain",				"prefab_pvp_info_plate_",	"ArenaResultPvpInfoPlate ArenaResultPvpInfoCtrl" },	// the arena result's score plate, which plays itself
			{ "SpeedrunMain",					"csv_file_",				"UnityEngine.TextAsset,UnityEngine" },
			{ "SpeedrunMain",					"menu_back_ground_",		"MenuBackGround" },
			{ "MissionDropWindow",				"window_base_",				"MenuWindowBase" },
			{ "LoginBonusStateCtrl",			"main_window_prefab_",		"MenuLoginBounsWindow" },
			{ "LoginBonusStateCtrl",			"item_popup_prefab_",		"MenuLoginBonusItemPopUp" },
			{ "MenuLoginBounsWindow",			"icon_manager_prefab_",		"MenuLoginBonusIconManager" },
			{ "MenuLoginBonusIconManager",		"icon_prefab_",				"MenuLoginBonusIcon" },
			{ "MenuLoginBonusItemPopUp",		"icon_prefab_",				"MenuLoginBonusIcon" },
			{ "MenuLoginBonusIcon",				"common_icon_prefab_",		"MenuCommonIcon" },
			{ "HomeLoginBonusADVControl",		"model_collider_",			"HomeCharacterControl" },
			{ "PartyWindowManager",				"character_window_prefab_",	"MenuPartyCharacterWindow" },
			{ "MenuPartyCharacterWindow",		"summon_prefab_",			"MenuSummonsIcon" },
			{ "MenuPartyCharacterWindow",		"weapon_icon_prefab_",		"MenuEquipIcon" },	// a slot's weapon icon, and those that a select unit shows
			{ "MenuSelectIconUnit",				"weapon_prefab_",			"MenuEquipIcon" },
			{ "MenuSelectIconUnit",				"costume_prefab_",			"MenuEquipIcon" },
			{ "MenuPartyPresetPageList",		"page_prefab_",				"MenuGachaNewPagePlate" },
			{ "MenuIconWindow",					"sort_popup_prefab_",		"MenuSortPopup" },
			{ "MenuMemoria.MemoriaDismantleWindow",	"spawn_prefab_",		"MenuCommonIcon" },	// an icon of a memoria to sell
			{ "EvolutionEffectPlayer",			"star_prefab_",				"UnityEngine.Animator,UnityEngine" },	// a star of the evolution effect, which it stops
			{ "MenuMemoria.MemoriaInfoRaiseRackCost",	"common_icon_prefab_",	"MenuCommonIcon ButtonReferer" },	// the limit break's material icon, its button
			{ "MenuCostumeFilterPopup",			"filter_clear_icon_prefab_",	"MenuSelectUnit MenuIconBase" },	// the filter's clear, an icon
			{ "MenuCostumeFilterPopup",			"icon_prefab_",				"MenuCharacterIcon" },	// a character to filter by
			{ "PresentMain",					"prefab_IntimacyRewardList",	"IntimacyRewardList" },
			{ "PresentListManager",				"PrefPresentObj",			"PresentController" },	// a present's plate
			{ "PresentReturnPopup",				"return_icon_prefab_",		"PresentReturnIcon" },	// an item of a rank's return present
			{ "PresentReturnIcon",				"common_icon_prefab_",		"MenuCommonIcon" },
			{ "MemberListManager",				"PrefMemberGroup",			"UIGrid,NGUI" },
			{ "MemberListManager",				"PrefMemberObj",			"MemberController" },
			{ "MemberListManager",				"scroll_pin_prefab_",		"ScrollPin" },
		};

		/// <summary>
		/// The buttons of a scene's or prefab's objects, which send their click to the object: the class of a component on
		/// it, the button's name (or the component's field that holds the button, as its collider, or a list of them), and
		/// its message (Class.Message: the button carries a component of that class, which gets the message).
		/// </summary>
		static readonly string[,] prefab_button_table_ =
		{
			{ "MenuLoginBonusIconManager",	"OkButton",		"PushOKButton" },	// the login bonus window's OK
			{ "FindFriendWindow",			"input_friend_code_",	"BeginInput" },	// the friend code's input field, which opens the keyboard
			{ "FindFriendWindow",			"find_button",	"ExecuteFinding" },	// the search by the code typed in
			{ "PlayerDetailWindow",			"CloseButton",	"PushClose" },		// a player's detail window, closed
			{ "FollowPlate",				"button_1",		"PushButton1" },	// a follow list plate's buttons: the player's detail, and follow or unfollow
			{ "FollowPlate",				"button_2",		"PushButton2" },
			{ "OpenInfoButton",				"InfoButton",	"Push" },			// a memoria's button that opens its detail window
			{ "EquipDetailWindow",			"favorite_button_",	"PushFavorite" },	// the memoria detail window's lock
			{ "SpeedrunDifficultyButton",	"plate_box_collider_",	"Push" },		// a speedrun floor's plate
			{ "SpeedrunDifficultyButton",	"EnemyButton",	"PushEnemyButton" },	// and its enemies' and drops' window
			{ "SpeedrunTopWindow",			"episode_button_transform_",	"GoEpisode" },	// the speedrun top's buttons, which it moves to its anchors
			{ "SpeedrunTopWindow",			"album_button_transform_",	"GoAlbum" },
			{ "SpeedrunTopWindow",			"preset_button_transform_",	"GoPreset" },
			{ "GuidanceLauncher",			"HelpButton",	"Launch" },			// a help button, which replays its guidance
			{ "PartyWindowManager",			"start_button_",	"PushStartButton" },	// the party's save (its start while presets are edited)
			{ "PartyWindowManager",			"left_button_",	"PushPresetLeft" },		// the presets' arrows
			{ "PartyWindowManager",			"right_button_",	"PushPresetRight" },
			{ "PartyWindowManager",			"AvatarButton",	"PushAvatarButton" },	// the avatars' switch
			{ "PartyWindowManager",			"AutoButton",	"PushAutoButton" },		// the party made by itself
			{ "MenuPartyCharacterWindow",	"empty_icon_",	"PushCostumeIcon" },	// a slot's costume, empty or set, which opens the costume list
			{ "MenuPartyCharacterWindow",	"costume_item_",	"PushCostumeIcon" },
			{ "MenuPartyCharacterWindow",	"empty_weapon_",	"PushWeaponIcon" },		// and its weapon, which opens the weapon list
			{ "MenuPartyCharacterWindow",	"weapon_item_",	"PushWeaponIcon" },
			{ "MenuPartyCharacterWindow",	"summon_parent_",	"PushSummonIcon" },	// the leader's summon
			{ "MenuPartyCharacterWindow",	"ClearButton",	"PushClearPower" },		// the slot's clear
			{ "MemberController",			"memberCollider",	"OnPush" },		// a member's tap
			{ "MenuLoginBonusItemPopUp",	"TodayButton",		"PushTodayPopUp" },	// the today popup's touch, and after its slide to tomorrow's
			{ "MenuLoginBonusItemPopUp",	"TomorrowButton",	"PushTomorrowItemWindow" },
			{ "ProfileMain",				"AvaterButton",		"ProfileButton.OnPushButton" },	// the profile's buttons, which its main picks by their names
			{ "ProfileMain",				"EpisodeButton",	"ProfileButton.OnPushButton" },
			{ "ProfileMain",				"PresentButton",	"ProfileButton.OnPushButton" },
			{ "PresentSendPopup",			"OkButton",		"PushOkButton" },	// the present's send popup: sent, or not
			{ "PresentSendPopup",			"CancelButton",	"PushCancelButton" },
			{ "PresentReturnPopup",			"OkButton",		"PushOkButton" },	// a rank's return present, taken
			{ "PresentMain",				"RewardListButton",	"OnPushOpenList" },	// the intimacy rewards' list, opened and closed
			{ "IntimacyRewardList",			"CloseButton",	"OnPushClose" },
			{ "ShopSalePlate",				"collider_",	"BuyItem" },		// a shop's product plate, which its collider makes touchable
			{ "ShopCheckWindow",			"OkButton",		"PushOKButton" },	// the purchase's confirmation
			{ "ShopNotEnoughPopUp",			"button_list_",	"PushYesButton" },	// the shortage popup's way to the shop of what is short
			{ "PayCancelWindow",			"OkButton",		"MenuButtonBack.Push" },	// the refused payment's OK, as the back key
			{ "ShopEndWindow",				"OkButton",		"MenuButtonBack.Push" },	// the bought goods' OK
			{ "MessageSelectItem",			"frame_sprite_",	"push" },		// a story's choice, taken by its frame
			{ "ResultGetReward",			"push_colider_",	"ResultGetRewardPush" },	// the quest result's rewards, closed by a touch
			{ "ArenaResultCtrl",			"push_collider",	"push" },		// the arena result's touch, which plays its plates through and leaves
			{ "BossArenaResultCtrl",		"push_collider",	"push" },		// and the boss arena result's
			{ "MenuIconWindow",				"ok_button_",		"CloseCallBack" },	// an icon list's OK, which decides its picks
			{ "MenuIconWindow",				"weapon_button_",	"WeaponButton" },	// its tabs of weapons and costumes
			{ "MenuIconWindow",				"costume_button_",	"CostumeButton" },
			{ "MenuIconWindow",				"sort_button",		"PushSort" },		// the sort popup's opener
			{ "MenuSortPopup",				"rare_button",		"PushRare" },		// the sort popup's keys, in SortType's order, and its OK
			{ "MenuSortPopup",				"lv_button",		"PushLv" },
			{ "MenuSortPopup",				"hp_button",		"PushHP" },
			{ "MenuSortPopup",				"atk_button",		"PushAtk" },
			{ "MenuSortPopup",				"def_button",		"PushDef" },
			{ "MenuSortPopup",				"spd_button",		"PushSpd" },
			{ "MenuSortPopup",				"critical_rate_button",		"PushCriticalRate" },
			{ "MenuSortPopup",				"critical_power_button",	"PushCriticalPower" },
			{ "MenuSortPopup",				"OkButton",			"PushOk" },
			{ "MenuWeaponFilterPopup",		"fire_button",		"PushFire" },		// the weapon filter's elements, and its clear
			{ "MenuWeaponFilterPopup",		"water_button",		"PushWater" },
			{ "MenuWeaponFilterPopup",		"wind_button",		"PushWind" },
			{ "MenuWeaponFilterPopup",		"shine_button",		"PushShine" },
			{ "MenuWeaponFilterPopup",		"dark_button",		"PushDark" },
			{ "MenuWeaponFilterPopup",		"filter_clear_icon_",	"ClearFilter" },
			{ "MenuFade",					"collider_",		"TapFade" },		// a memoria effect's fade, which a touch ends
			{ "MenuMemoria.MemoriaExeButton",	"exe_button_sprite_",	"OnPush" },	// a memoria window's buttons (the sale's cancel and OK)
		};

		/// <summary>
		/// The fields of a scene object that hold one object, the first field's (a list's root with its grid and the
		/// centring of its pages; a scroll view with the list that it scrolls); where the fields are lists, which the scene
		/// fills with that many objects of its own (or with one under the object of each field named, in order), the i-th
		/// of each list is one object.
		/// </summary>
		static readonly string[,] one_object_table_ =
		{
			{ "MemberListManager",		"MemberRoot uiGrid centerChild",	"" },
			{ "MemberController",		"memberNameLabelLocalize memberNameLabel",	"" },	// a member's name: one label, keyed or "???"
			{ "MemberController",		"EnglishNameLabelLocalize EnglishNameLabel",	"" },
			{ "MenuSummonIconWindow",	"scrolls_ items_root_",				"" },
			{ "MenuIconWindow",			"scrolls_ items_root_",				"weapon_list_object_ costume_list_object_" },	// the weapon and the costume list, each in the object that shows it
			{ "MenuLoginBonusIconManager",	"parent_list_",				"7" },	// a place for each day of a page
			{ "LoadingTipsCtrl",		"tips_list_",						"1" },	// the game-system prefab's tip card, that the loading between menus shows
			{ "MenuMemoria.MemoriaTabManager",	"tab_button_",			"8" },	// the memoria top's tabs, in TabType's order up to the party's
			{ "FigureModel",			"sprite_face_list_",				"5" },	// the face's parts (eyes, mouth, ...) that a figure sheet's type names
			{ "FigureModel",			"sprite_parts_list_",				"5" },
			{ "FoundWindow",			"button_follow_ button_follow_collider_",	"" },	// the follow button and its collider
			{ "MenuMemoria.MemoriaPowerupPage",	"button_parents_",		"2" },	// the places of its cost buttons (one level, up to ten)
			{ "MenuEquipIconBase",		"sub_icom_list_",					"2" },	// a memoria icon's marks: worn, set in a party
			{ "SpeedrunTopWindow",		"endless_scroll_ element_controller_",	"" },	// the tower's list, which its controller fills with floors
			{ "FollowListControll",		"endless_scroll_ element_controller_",	"" },	// a follow list, which its controller fills with plates
			{ "SpeedrunDifficultyButton",	"plate_parts_object_ plate_box_collider_",	"" },	// a floor's plate, which takes its touch
			{ "SpeedrunDifficultyButton",	"parts_object_list_",		"2" },	// the decorations of every fifth floor
			{ "ShopCheckWindow",		"ver_prefab_list_",					"1" },	// the confirmation's notes of the version that a product needs
			{ "ShopNotEnoughPopUp",		"button_list_",						"2" },	// its ways to the gem shop and to the speedrun's
			{ "MessageCtrl",			"message_data_",					"1" },	// a story's messages, which its load reads into the first
			{ "MenuSortPopup",			"button_sprite_",					"8" },	// the sort keys' marks, in SortType's order
			{ "MenuMemoria.MemoriaDismantleWindow",	"button_list_",			"2" },	// the sale's cancel and OK
			{ "MenuMemoria.MemoriaInfoRaiseRackCost",	"icon_parents_",		"1" },	// the place of a memoria panel's icon: the limit break's material,
			{ "MenuMemoria.MemoriaInfoAwakeCost",		"icon_parents_",		"1" },	// an awakening's material, an evolution's cost and its next skill
			{ "MenuMemoria.MemoriaInfoEvolutionCost",	"icon_parents_",		"1" },
			{ "MemoriaInfoEvolutionChanges",			"icon_parents_",		"1" },
			{ "MenuMemoria.MemoriaEffectController",	"arosal_effect_list_",	"4" },	// the awakening's effects, whose fourth it moves
			{ "QuestSceneCtrl",			"scene_list_",						"2" },	// the quest map's two scene buffers, shown in turn
		};

		/// <summary>
		/// The components that a scene object's own object carries beside it, where the game's code takes them from
		/// there: the object's class (Class.field: the object that its field holds), and the classes of the components.
		/// </summary>
		static readonly string[,] beside_table_ =
		{
			{ "AlphaAnimationLabel",	"UILabel,NGUI" },	// the label that it animates
			{ "ShopSaleList.no_buy_label_object_",	"LocalizeUILabel" },	// the label that tells of a shop with nothing for sale
			{ "MessageObj.button_obj_",	"UnityEngine.BoxCollider,UnityEngine" },	// the collider of the message's button
			{ "MenuNameBoard.back_button_",	"MenuButtonBack" },	// the name board's back button does as the back key
			{ "PresentMain.Emotions",	"UnityEngine.Animator,UnityEngine" },	// the present's emotion, which ends by its animator
			{ "BattleSpeedControl.auto_play_button_",	"UnityEngine.BoxCollider,UnityEngine" },	// the battle's auto and speed buttons take touches, which
			{ "BattleSpeedControl.time_toggle",			"UnityEngine.BoxCollider,UnityEngine" },	// the tutorial's first battle turns off
		};

		/// <summary>
		/// The game buttons (Common.UI.ButtonObj) that a scene or prefab sets to send a message: the class that holds the
		/// button in a field, the field, and the message, sent to the holder where its class has that method, else to
		/// the button's own object (to a component of beside_table_).
		/// </summary>
		static readonly string[,] button_message_table_ =
		{
			{ "MenuHomeButton",			"home_button_",	"PushHome" },
			{ "MenuNameBoard",			"back_button_",	"Push" },
			{ "MenuPartyBackButton",	"button_",		"PushBackButton" },
			{ "CostButton",				"button_",		"OnPush" },	// told whether the cost is covered
			{ "MessageObj",				"button_obj_",	"push" },	// the message window, which a touch moves on
			{ "FoundWindow",			"button_follow_",	"TapNext" },	// the found player's follow
			{ "ButtonReferer",			"button_obj_",	"OnPush" },	// a memoria page's button (evolution, limit break, awakening, a material's icon)
			{ "MenuMemoria.MemoriaInfoAwakeCost",	"button_",	"OnPush" },	// an awakening's material slot
		};

		/// <summary>
		/// The objects that a scene names otherwise than the field that holds them, where the game's code knows them by
		/// their name: the holder's class, the field, and the name.
		/// </summary>
		static readonly string[,] name_table_ =
		{
			{ "MemberMain",	"memberToViewButton",	"MemberToViewModeButton" },	// MemberMain.OnPush acts for that sender
			{ "MessageSelect",	"prefab_item_",	"MessageSelectItem" },	// the adventure's pool knows its prefabs by name: a choice
			{ "MessageLog",		"prefab_item_",	"MessageLogItem" },		// and a line of the log are two
		};

		/// <summary>
		/// The plain values that a scene sets in a field, where a screen's start needs one other than the type's
		/// default: the object's class, its field (a.b: the field b of the object that its field a holds, or of each
		/// component that has one on the prefab that it holds), and the value (a list's items, split by spaces; a Vector3
		/// as x,y,z).
		/// </summary>
		static readonly string[,] value_table_ =
		{
			{ "SpeedrunMain",	"back_ground_count_",	"1" },	// the tower's background pictures
			{ "MenuBackGround",	"asset_data_path_",		"AssetBundle/BackGround/Menu/" },	// where a menu's background is, as the speedrun top sets it
			{ "PartyMain",		"menu_back_ground_.open_load_",	"False" },	// loaded by the party's start, once it has named it
			{ "MissionMain",	"back_ground_.open_load_",	"False" },	// loaded by the story select's ChangeBackGround, once it has named it
			{ "CharacterViewMain",	"back_ground_sprite_.asset_data_name_",	"bg_2d_010001" },	// the view's background until one is picked (blank art)
			{ "MenuIconMatrixScroll",			"num_element_in_line_",	"1" },	// icons in a row of an icon list
			{ "EvolutionEffectPlayer",			"locator_x_",			"0 0 0 0 0 0" },	// the places of the evolution effect's six stars
			{ "MenuMemoria.MemoriaEffectController",	"arosal_is_screen_list_",	"False False False False" },	// the awakening's effects play at the model
			{ "MenuCostumeFilterPopup",			"filter_clear_icon_prefab_.state_",	"Popup" },	// the costume filter's clear takes touches in the popup that it sits in
			{ "MenuIconWindow",					"is_select_list_",		"True" },	// an icon list shows its tabs of weapons and costumes (the party's turns them off)
			{ "MenuSummonIconMatrixScroll",		"num_element_in_line_",	"1" },
			{ "MenuIconMatrixScroll",			"line_controller_.num_spawn_max_",	"4" },	// the rows that an icon list makes at most, which it moves as it scrolls
			{ "SpeedrunTopWindow",				"element_controller_.num_spawn_max_",	"3" },	// the floors that the tower's list makes at most
			{ "SpeedrunDifficultyButton",		"door_sprite_name_",	"door door_clear" },	// a floor's door, before and after its clear
			{ "SpeedrunDifficultyButton",		"boss_sprite_name_",	"boss boss_clear" },
			{ "CostAmount",						"show_kind_",			"StrengthenStone" },	// the item that a cost shows until its screen names one
			{ "MenuMemoria.MemoriaMain",		"sub_content_textkeys_",	"memoria memoria memoria memoria memoria" },	// the name board's text on the top and each tab's screen
			{ "MenuMemoria.MemoriaMain",		"sub_content_guidance_id_",	"-1 -1 -1 -1 -1" },	// and its guidance: none
			{ "Follow.FollowSettings",			"api_settings_.following_list_unit_",	"10" },	// the users that a follow list asks for at a time
			{ "FollowListControll",				"element_controller_.num_spawn_max_",	"5" },	// the plates that a follow list makes at most
			{ "FollowListControll",				"plate_button2_text_keys_",	"cancel_follow do_follow" },	// a plate's second button: unfollow, follow (by FollowListType)
			{ "FoundWindow",					"button_follow_.state_",	"Popup" },	// a popup's button takes touches while a popup is open
			{ "MissionResultCtrl",				"scale_anime_.auto_stop_",	"True" },	// the quest result's panel opens and closes once
			{ "ResultGetReward",				"scale_anime_frame_.auto_stop_",	"True" },	// and its rewards' frame and icons close once
			{ "ResultGetReward",				"scale_anime_icon_.auto_stop_",		"True" },
			{ "MessageObj",						"scale_anime_.auto_stop_",	"True" },	// a story's message window, balloons and log open and close once
			{ "BalloonObj",						"scale_anime_.auto_stop_",	"True" },
			{ "MessageLog",						"scale_anime_.auto_stop_",	"True" },
			{ "PresentEffectController",		"animation_.auto_stop_",	"True" },	// a rank's effect plays once
			{ "PresentReturnPopup",				"popup_pos_",				"0,0,0 0,0,0 0,0,0" },	// the return present popup's places: top, middle, bottom
			{ "ExpResultCtrl",					"trans_anime_.auto_stop_",	"True" },	// the arena results' plates open and close once
			{ "PointResultCtrl",				"trans_anime_.auto_stop_",	"True" },
			{ "ArenaResultPvpInfoCtrl",			"trans_anime_.auto_stop_",	"True" },
			{ "AgreementPopup",					"agreement_url_",		"agreement/" },	// the terms' page, a web page of the game's (Seven.MakeWebViewURL) as the support popup's are
			{ "ArenaReslutMain",				"bg_plate_.asset_data_name_",	"bg_2d_040001" },	// the arena result's background, the arena's (as an arena battle's party names it; blank art)
		};

		/// <summary>
		/// The fields of a scene object's held object that the scene points at the object that another of its fields
		/// holds: the object's class, the field (a.b: the field b of the object that its field a holds), and the other field.
		/// </summary>
		static readonly string[,] shared_table_ =
		{
			{ "FindFriendWindow",	"input_reflector_.target_",	"input_friend_code_" },	// the keyboard's text goes to the code's label
			{ "PartyMain",			"state_ctrl.prefab_manager",	"prefab_manager_" },	// the party's state controller places what it creates in the main's (filled first, it held one of its own)
		};

		/// <summary>
		/// The objects that a plain value of a scene object holds (a serializable class in its field, whose object fields
		/// the engine stand-in leaves empty): the object's class, and the value's fields (a.b: the field b of the value in
		/// its field a), each a new child named after the value, carrying the field's component.
		/// </summary>
		static readonly string[,] value_object_table_ =
		{
			{ "MenuMemoria.MemoriaInfoRaiseRackCost",	"level_label_.localizer_ item_name_label_.localizer_ rack_label_.localizer_" },	// the limit break's and an awakening's
			{ "MenuMemoria.MemoriaInfoAwakeCost",		"material_level_.localizer_ material_rack_.localizer_ required_material_rack_.localizer_" },	// labels of a material
		};

		/// <summary>
		/// The object fields that a scene leaves empty, where the game's own code makes the object when the field is
		/// empty: the object's class, and its field.
		/// </summary>
		static readonly string[,] empty_table_ =
		{
			{ "CharacterResourcesManager",	"shadow_contorol" },	// made by its initialize (SetShadow)
			{ "WeaponWindowManager",		"window_" },			// made by its start
			{ "StrategyMain",				"menu_strategy_" },		// the strategy menu's prefabs, which its Lua makes and which set these at their start
			{ "StrategyMain",				"shop_select_window_" },
		};

		/// <summary>
		/// The tabs of a tab manager (TabManagerForSpawn) on a prefab of prefab_table_, where the screen's start shows
		/// their pages: the prefab's holder class and field, the component classes of each tab's page, in order, and
		/// the tabs' names.
		/// </summary>
		static readonly string[,] tab_table_ =
		{
			{ "Follow.FollowMain",	"follow_main_window_prefab_",	"FollowListControll FollowListControll FindFriendWindow",	"following_tab recommended_tab finding_tab" },
			{ "MenuMemoria.MemoriaMain",	"PowerupTab",	"MenuMemoria.MemoriaPowerupPage MenuMemoria.MemoriaEvolutionPage MenuMemoria.MemoriaSymbolPage",	"powerup_tab evolution_tab symbol_tab" },	// a kind of its prefab_list_
		};

		/// <summary>
		/// The prefabs under Resources that a screen's own start loads by path and takes a component from: the path,
		/// and the classes of the components on the prefab's root object.
		/// </summary>
		static readonly string[,] resource_prefab_table_ =
		{
			{ "Prefabs/Menu/Common/API/MenuGetPartyAPI",	"MenuGetPartyAPI" },
			{ "Prefabs/Menu/Common/API/MenuGetUserDataAPI",	"MenuGetUserDataAPI" },
			{ "Prefabs/Menu/Common/API/MenuGetAllInventoryAPI",	"MenuGetAllInventoryAPI" },
			{ "Prefabs/Menu/Party/MenuPartySelectWindow",	"PartyWindowManager" },
			{ "Prefabs/Menu/Common/MenuNameBoard",			"MenuNameBoard" },	// the menus' name board, status bar and home button, that their state script makes
			{ "Prefabs/Menu/Common/MenuStatusBar",			"MenuStatusBar" },
			{ "Prefabs/Menu/Common/MenuHomeButton",			"MenuHomeButton" },
		};

		/// <summary>
		/// The game's class of that name (in the game's assembly unless the name says another), or null.
		/// </summary>
		public static Type GameType(string name)
		{
			return Type.GetType(name.Contains(",") ? name : name + ", Assembly-CSharp");
		}

		/// <summary>
		/// Makes the Boot scene: the game-system object (kept across scenes) and BootMain, which starts the game.
		/// </summary>
		public static void Start()
		{
			SceneManager.sceneLoaded += MakeGameSystem;
			MakeScenes();
			SceneManager.LoadScene("Boot");
			EngineLoop.RunFrame();
		}

		/// <summary>
		/// Fills the engine's scene table, and joins each scene's objects as the scene does once it is loaded (for a
		/// test that starts from the game system alone, too).
		/// </summary>
		public static void MakeScenes()
		{
			for (int i = 0; i < scene_table_.GetLength(0); ++i)
			{
				Type root = GameType(scene_table_[i, 1]);
				if (root == null)
				{
					Debug.LogWarning("[Player] scene " + scene_table_[i, 0] + ": root " + scene_table_[i, 1] + " is not in the game");
					continue;
				}
				if (SceneManager.sceneRoots.ContainsKey(scene_table_[i, 0])) continue;
				SceneManager.sceneRoots[scene_table_[i, 0]] = root;
				SceneManager.sceneRootNames[scene_table_[i, 0]] = RootName(i);
			}

			SceneManager.sceneMade += (scene, root) =>
			{
				List<GameObject> roots = MakeFurtherRoots(scene.name);
				roots.Insert(0, root);
				foreach (GameObject made in roots) Join(made);
				foreach (GameObject made in roots) JoinMenuScene(made);
				foreach (GameObject made in roots) made.SetActive(true);
			};
		}

		static string RootName(int row)
		{
			return scene_table_[row, 2] != "" ? scene_table_[row, 2] : GameType(scene_table_[row, 1]).Name;
		}

		/// <summary>
		/// The scene's root objects after the first (which the engine's load makes from the scene table), inactive.
		/// </summary>
		static List<GameObject> MakeFurtherRoots(string scene)
		{
			var roots = new List<GameObject>();
			bool first = true;
			for (int i = 0; i < scene_table_.GetLength(0); ++i)
			{
				Type root = GameType(scene_table_[i, 1]);
				if (scene_table_[i, 0] != scene || root == null) continue;
				if (!first)
				{
					var further = new GameObject(RootName(i));
					further.SetActive(false);
					EngineLoop.MakeComponent(further, root);
					roots.Add(further);
				}
				first = false;
			}
			return roots;
		}

		/// <summary>
		/// What a scene (or a prefab) joins beyond its objects' blank placeholders.
		/// </summary>
		static void Join(GameObject root)
		{
			SetOneObjects(root);
			SetIconLists(root);
			SetIcons(root);
			SetEmptyFields(root);
			SetValueObjects(root);
			SetOwnObjects(root);
			SetSharedFields(root);
			SetAtlases(root);
			SetPrefabFields(root);
			SetBesides(root);
			SetAnchors(root);
			SetMemoriaPrefabs(root);
			SetMemoriaPanels(root);
			SetScrollContents(root);
			JoinUpwardReferences(root);
			SetButtonMessages(root);
			SetNames(root);
			SetPopupContents(root);
			SetButtons(root);
		}

		/// <summary>
		/// Points each field of prefab_table_ under root at its prefab: an object outside the scene carrying the
		/// table's components, made once and joined as a scene is (in place of the field's blank placeholder); then sets
		/// the values of value_table_.
		/// </summary>
		static void SetPrefabFields(GameObject root)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				for (int i = 0; i < prefab_table_.GetLength(0); ++i)
				{
					Type holder = GameType(prefab_table_[i, 0]);
					if (behaviour == null || !holder.IsInstanceOfType(behaviour)) continue;
					string[] steps = prefab_table_[i, 1].Split('.');
					object owner = behaviour;
					foreach (string step in steps.Take(steps.Length - 1)) owner = FieldOf(owner, step).GetValue(owner);
					FieldInfo field = FieldOf(owner, steps[steps.Length - 1]);
					string path = "Prefabs/" + prefab_table_[i, 0] + "/" + prefab_table_[i, 1];
					var placeholder = field.GetValue(owner) as UnityEngine.Object;
					if (GameType(prefab_table_[i, 2]) == typeof(TextAsset))
					{
						// a text that the scene holds: blank, as missing art is
						field.SetValue(owner, Resources.Load<TextAsset>(path));
						continue;
					}
					GameObject prefab = Prefab(path, prefab_table_[i, 2], holder);
					for (int tab = 0; tab < tab_table_.GetLength(0); ++tab)
						if (tab_table_[tab, 0] == prefab_table_[i, 0] && tab_table_[tab, 1] == field.Name) SetTabs(prefab, path, tab_table_[tab, 2], tab_table_[tab, 3]);
					field.SetValue(owner, field.FieldType == typeof(GameObject) ? (object)prefab : prefab.GetComponent(field.FieldType));
					GameObject placeholder_object = placeholder is Component c ? c.gameObject : placeholder as GameObject;
					if (placeholder_object != null && placeholder_object.name == field.Name) UnityEngine.Object.DestroyImmediate(placeholder_object);
				}
				for (int i = 0; i < value_table_.GetLength(0); ++i)
				{
					Type holder = GameType(value_table_[i, 0]);
					if (behaviour == null || !holder.IsInstanceOfType(behaviour)) continue;
					object owner = behaviour;
					string[] path = value_table_[i, 1].Split('.');
					foreach (string step in path.Take(path.Length - 1)) owner = FieldOf(owner, step).GetValue(owner);
					string name = path[path.Length - 1];
					// a prefab that the field holds (its root): the field of each of its components that has one
					foreach (object one in owner is Transform prefab ? prefab.GetComponents<MonoBehaviour>().Where(held => held.GetType().GetField(name, fields) != null) : (IEnumerable<object>)new[] { owner })
					{
						FieldInfo field = FieldOf(one, name);
						if (!typeof(IList).IsAssignableFrom(field.FieldType))
						{
							field.SetValue(one, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value_table_[i, 2]) : Convert.ChangeType(value_table_[i, 2], field.FieldType));
							continue;
						}
						var list = (IList)Activator.CreateInstance(field.FieldType);
						foreach (string item in value_table_[i, 2].Split(' ')) list.Add(Value(item, field.FieldType.GetGenericArguments()[0]));
						field.SetValue(one, list);
					}
				}
			}
		}

		/// <summary>
		/// A list item of value_table_ as its type: a Vector3 written x,y,z.
		/// </summary>
		static object Value(string text, Type type)
		{
			if (type != typeof(Vector3)) return Convert.ChangeType(text, type);
			float[] xyz = text.Split(',').Select(float.Parse).ToArray();
			return new Vector3(xyz[0], xyz[1], xyz[2]);
		}

		/// <summary>
		/// The prefab of that path carrying the components of those classes on its root object (made once, and joined
		/// as a scene is): an object outside the scene, as the engine hands one back. A field of the prefab's that
		/// refers to an object of its holder's class points outside the prefab, which the engine leaves empty (the
		/// holder sets it when it spawns the prefab): its blank placeholder is dropped. Its buttons of prefab_button_table_
		/// are made with it (SetButtons, as it is joined).
		/// </summary>
		static GameObject Prefab(string path, string classes, Type holder = null)
		{
			var prefab = Resources.Load<GameObject>(path);
			string[] names = classes.Split(' ');
			if (prefab.GetComponent(GameType(names[0])) != null) return prefab;
			foreach (string name in names) EngineLoop.MakeComponent(prefab, GameType(name));
			if (holder != null)
				foreach (Component held in prefab.GetComponentsInChildren<Component>(true))
					if (held != null && holder.IsInstanceOfType(held) && held.gameObject != prefab) UnityEngine.Object.DestroyImmediate(held.gameObject);
			Join(prefab);
			return prefab;
		}

		/// <summary>
		/// Makes the buttons of prefab_button_table_ on the objects of a prefab (or a scene) that carry their classes.
		/// </summary>
		static void SetButtons(GameObject root)
		{
			foreach (MonoBehaviour holder in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < prefab_button_table_.GetLength(0); ++i)
				{
					if (holder == null || !GameType(prefab_button_table_[i, 0]).IsInstanceOfType(holder)) continue;
					string[] message = prefab_button_table_[i, 2].Split('.');
					foreach (GameObject button in Buttons(holder, prefab_button_table_[i, 1]))
					{
						if (message.Length == 2) EngineLoop.MakeComponent(button, GameType(message[0]));
						var sender = EngineLoop.MakeComponent<UIButtonMessage>(button);
						sender.target = message.Length == 2 ? button : holder.gameObject;
						sender.functionName = message[message.Length - 1];
					}
				}
		}

		/// <summary>
		/// A prefab's button of that name: the object that the root component's field of that name holds (each object of a
		/// list that it holds), else a new child of that name, where no field holds it.
		/// </summary>
		static IEnumerable<GameObject> Buttons(Component root, string name)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			object held = null;
			for (Type t = root.GetType(); t != null && held == null; t = t.BaseType) held = t.GetField(name, fields)?.GetValue(root);
			if (held == null)
			{
				var button = new GameObject(name);
				button.transform.SetParent(root.transform, false);
				return new[] { button };
			}
			return (held as IList ?? new[] { held }).Cast<object>().Select(one => one as GameObject ?? ((Component)one).gameObject);
		}

		/// <summary>
		/// The tab manager of a prefab holds a tab for each page class (made once): its button (named as the tab) and its
		/// page, each a prefab, both placed under the manager; its pages are all spawned at its start and shown by
		/// activating them (a screen of tab_table_ takes each page as it is spawned).
		/// </summary>
		static void SetTabs(GameObject prefab, string path, string pages, string names)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.NonPublic;
			Type tab_type = typeof(Common.UI.TabManagerForSpawn.TabElement);
			var manager = prefab.GetComponent<Common.UI.TabManagerForSpawn>();
			var tabs = (List<Common.UI.TabManagerForSpawn.TabElement>)typeof(Common.UI.TabManagerForSpawn).GetField("tab_elements_", fields).GetValue(manager);
			if (tabs.Count != 0) return;
			typeof(Common.UI.TabManagerForSpawn).GetField("switch_option_", fields).SetValue(manager, Common.UI.TabManagerForSpawn.SwitchPageOption.byActive);
			string[] classes = pages.Split(' ');
			string[] tab_names = names.Split(' ');
			for (int i = 0; i < classes.Length; ++i)
			{
				var tab = new Common.UI.TabManagerForSpawn.TabElement();
				tab_type.GetField("tab_button_prefab_", fields).SetValue(tab, Prefab(path + "/" + tab_names[i], "Common.UI.TabButtonObj").GetComponent<Common.UI.TabButtonObj>());
				tab_type.GetField("original_page_prefab_", fields).SetValue(tab, Prefab(path + "/page" + i, classes[i]));
				tab_type.GetField("tab_parent_", fields).SetValue(tab, manager.transform);
				tab_type.GetField("page_parent_", fields).SetValue(tab, manager.transform);
				tabs.Add(tab);
			}
		}

		/// <summary>
		/// A scene object's anchors (a Transform array or list named for them: a menu's prefab manager's, the battle
		/// UI's, the login bonus's) hold an object for each place of Anchor, in its order, where the scene sets them.
		/// </summary>
		static void SetAnchors(GameObject root)
		{
			string[] places = Enum.GetNames(typeof(Anchor));
			foreach (MonoBehaviour holder in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (Type t = holder.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.Name.EndsWith("anchors_") && !field.Name.EndsWith("anchor_list_")) continue;
						var anchors = field.GetValue(holder) as IList;
						if (anchors == null || anchors.Count != 0 || !(anchors is Transform[] || anchors is List<Transform>)) continue;
						var made = new Transform[places.Length];
						for (int i = 0; i < places.Length; ++i)
						{
							made[i] = new GameObject(places[i]).transform;
							made[i].SetParent(holder.transform, false);
						}
						field.SetValue(holder, anchors is Transform[] ? (object)made : made.ToList());
					}
		}

		/// <summary>
		/// Makes the fields of one_object_table_ one object (the first field's carries the others' components, their
		/// placeholders dropped), or fills their lists with such objects, each a new child of the holder filled as a
		/// blank placeholder is and joined as the holder's parts are; a list that centres its children (UICenterOnChild)
		/// sits in a scroll view, which clips and moves it.
		/// </summary>
		static void SetOneObjects(GameObject root)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < one_object_table_.GetLength(0); ++i)
				{
					if (behaviour == null || !GameType(one_object_table_[i, 0]).IsInstanceOfType(behaviour)) continue;
					string[] names = one_object_table_[i, 1].Split(' ');
					FieldInfo[] fields = names.Select(name => FieldOf(behaviour, name)).ToArray();
					if (one_object_table_[i, 2] == "")
					{
						object first = fields[0].GetValue(behaviour);
						JoinOne(behaviour, fields, first as GameObject ?? ((Component)first).gameObject);
						continue;
					}
					if (((IList)fields[0].GetValue(behaviour)).Count != 0) continue;
					string[] places = one_object_table_[i, 2].Split(' ');
					bool counted = int.TryParse(places[0], out int count);
					for (int place = 0; place < (counted ? count : places.Length); ++place)
					{
						var one = new GameObject(names[0] + place);
						object parent = counted ? behaviour : FieldOf(behaviour, places[place]).GetValue(behaviour);
						one.transform.SetParent((parent as GameObject ?? ((Component)parent).gameObject).transform, false);
						foreach (FieldInfo field in fields)
						{
							Type element = field.FieldType.GetGenericArguments()[0];
							((IList)field.GetValue(behaviour)).Add(element == typeof(GameObject) ? (object)one : one.GetComponent(element) ?? EngineLoop.MakeComponent(one, element));
						}
						SetOneObjects(one);
					}
				}
		}

		/// <summary>
		/// Points the fields after the first at components of the one object (the first field's).
		/// </summary>
		static void JoinOne(MonoBehaviour behaviour, FieldInfo[] fields, GameObject one)
		{
			foreach (FieldInfo field in fields.Skip(1))
			{
				var placeholder = (Component)field.GetValue(behaviour);
				if (placeholder != null && placeholder.gameObject != one) UnityEngine.Object.DestroyImmediate(placeholder.gameObject);
				field.SetValue(behaviour, one.GetComponent(field.FieldType) ?? EngineLoop.MakeComponent(one, field.FieldType));
			}
			if (one.GetComponent<UICenterOnChild>() == null || NGUITools.FindInParents<UIScrollView>(one) != null) return;
			var view = new GameObject("ScrollView");
			view.transform.SetParent(one.transform.parent, false);
			EngineLoop.MakeComponent<UIScrollView>(view);
			one.transform.SetParent(view.transform, false);
		}

		/// <summary>
		/// Empties the fields of empty_table_ (dropping the engine's blank placeholders).
		/// </summary>
		static void SetEmptyFields(GameObject root)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < empty_table_.GetLength(0); ++i)
					if (behaviour != null && GameType(empty_table_[i, 0]).IsInstanceOfType(behaviour)) JoinField(behaviour, empty_table_[i, 1], null);
		}

		/// <summary>
		/// Makes the objects of value_object_table_.
		/// </summary>
		static void SetValueObjects(GameObject root)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < value_object_table_.GetLength(0); ++i)
				{
					if (behaviour == null || !GameType(value_object_table_[i, 0]).IsInstanceOfType(behaviour)) continue;
					foreach (string[] path in value_object_table_[i, 1].Split(' ').Select(name => name.Split('.')))
					{
						object value = FieldOf(behaviour, path[0]).GetValue(behaviour);
						FieldInfo field = FieldOf(value, path[1]);
						if (field.GetValue(value) != null) continue;
						var one = new GameObject(path[0]);
						one.transform.SetParent(behaviour.transform, false);
						field.SetValue(value, EngineLoop.MakeComponent(one, field.FieldType));
					}
				}
		}

		/// <summary>
		/// Points the fields of shared_table_ at the object of the other field, once it holds its own object (SetOwnObjects).
		/// </summary>
		static void SetSharedFields(GameObject root)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < shared_table_.GetLength(0); ++i)
				{
					if (behaviour == null || !GameType(shared_table_[i, 0]).IsInstanceOfType(behaviour)) continue;
					string[] path = shared_table_[i, 1].Split('.');
					var held = (Component)FieldOf(behaviour, path[0]).GetValue(behaviour);
					JoinField(held, path[1], (Component)FieldOf(behaviour, shared_table_[i, 2]).GetValue(behaviour));
				}
		}

		/// <summary>
		/// Adds the components of beside_table_ beside the objects of its classes.
		/// </summary>
		static void SetBesides(GameObject root)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < beside_table_.GetLength(0); ++i)
				{
					string[] path = beside_table_[i, 0].Split('.');
					if (behaviour == null || !GameType(path[0]).IsInstanceOfType(behaviour)) continue;
					object held = path.Length == 1 ? behaviour : FieldOf(behaviour, path[1]).GetValue(behaviour);
					GameObject go = held as GameObject ?? (held as Component)?.gameObject;
					if (go == null) continue;
					foreach (string name in beside_table_[i, 1].Split(' '))
						if (go.GetComponent(GameType(name)) == null) EngineLoop.MakeComponent(go, GameType(name));
				}
		}

		/// <summary>
		/// A scroll view's content sits under it, where its panel clips it: the lists (objects carrying a UIWrapContent)
		/// that an object holds beside a scroll view are the scroll view's children.
		/// </summary>
		static void SetScrollContents(GameObject root)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				var held = new List<object>();
				for (Type t = behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						held.Add(field.GetValue(behaviour));
				var view = held.Find(value => value is UIScrollView) as UIScrollView;
				if (view == null) continue;
				foreach (Component list in held.OfType<Component>())
					if (list.GetComponent<UIWrapContent>() != null && list.transform.parent == behaviour.transform) list.transform.SetParent(view.transform, false);
			}
		}

		static void MakeGameSystem(Scene scene, LoadSceneMode mode)
		{
			if (scene.name != "Boot") return;
			SceneManager.sceneLoaded -= MakeGameSystem;
			MakeGameSystem();
		}

		/// <summary>
		/// The game-system object of the Boot scene, as its prefab makes it (its Awake keeps it across scenes).
		/// </summary>
		public static Component MakeGameSystem()
		{
			Type game_system = GameType("GameSystem");
			if (game_system == null)
			{
				Debug.LogError("[Player] GameSystem is not in the game: nothing to start");
				return null;
			}
			MakeResourcePrefabs();
			// as when the engine makes a prefab's objects, every part is there and joined before any of them wakes
			var prefab = new GameObject("GameSystem");
			prefab.SetActive(false);
			Component system = EngineLoop.MakeComponent(prefab, game_system);
			SetPrefabContents(system);
			SetLuaFiles(system);
			SetBattlePrefabs(system);
			SetAdventurePrefabs(system);
			Join(prefab);
			prefab.SetActive(true);
			return system;
		}

		/// <summary>
		/// The prefabs under Resources whose parts the game's code takes, beyond a blank placeholder: those of
		/// resource_prefab_table_; the battle's UI, with no battle main of its own (the battle hands it its main at run
		/// time, BattleUIControl.Initialize); and the fade that a popup puts behind itself
		/// (WindowLikeUIBase), which holds its panel, the collider that takes the touches behind the popup, and its
		/// dark sprite.
		/// </summary>
		static void MakeResourcePrefabs()
		{
			for (int i = 0; i < resource_prefab_table_.GetLength(0); ++i) Prefab(resource_prefab_table_[i, 0], resource_prefab_table_[i, 1]);
			var battle_ui = Resources.Load<BattleUIControl>("Prefabs/Battle/BattleUIControl");
			FieldInfo battle_main = typeof(BattleUIControl).GetField("battle_main_", BindingFlags.Instance | BindingFlags.NonPublic);
			if (battle_main.GetValue(battle_ui) is BattleMain held && held != null)
			{
				UnityEngine.Object.DestroyImmediate(held.gameObject);
				battle_main.SetValue(battle_ui, null);
			}
			var popup_fade = Resources.Load<GameObject>("Prefabs/PopupFade");
			if (popup_fade.GetComponent<UIPanel>() != null) return;
			EngineLoop.MakeComponent<UIPanel>(popup_fade);
			EngineLoop.MakeComponent<BoxCollider>(popup_fade);
			var sprite = new GameObject("Sprite");
			sprite.transform.SetParent(popup_fade.transform, false);
			EngineLoop.MakeComponent<UISprite>(sprite);
		}

		/// <summary>
		/// A scene's objects refer to the objects above them (a manager to its scene's main, a state to its
		/// controller): the engine leaves such a field empty when it makes the scene (its type is already on the
		/// way down), so it is set here to the nearest object above that carries that type of the game's.
		/// </summary>
		static void JoinUpwardReferences(GameObject root)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				for (Type t = behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(fields))
					{
						Type ft = field.FieldType;
						if (ft.Assembly != behaviour.GetType().Assembly || !typeof(Component).IsAssignableFrom(ft)) continue;
						if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
						if ((Component)field.GetValue(behaviour) != null) continue;
						for (Transform up = behaviour.transform; up != null; up = up.parent)
						{
							Component found = up.GetComponent(ft);
							if (found != null && found != behaviour)
							{
								field.SetValue(behaviour, found);
								break;
							}
						}
					}
			}
		}

		/// <summary>
		/// A scene's game buttons (Common.UI.Button) send their click to their own push, as the scene sets their
		/// message, and those of button_message_table_ push on with theirs.
		/// </summary>
		static void SetButtonMessages(GameObject root)
		{
			Type button_type = GameType("Common.UI.Button");
			if (button_type == null) return;
			foreach (UIButtonMessage button in root.GetComponentsInChildren<UIButtonMessage>(true))
				if (button_type.IsInstanceOfType(button) && string.IsNullOrEmpty(button.functionName))
					button.functionName = "push";
			foreach (MonoBehaviour holder in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				for (int i = 0; i < button_message_table_.GetLength(0); ++i)
				{
					if (holder == null || !GameType(button_message_table_[i, 0]).IsInstanceOfType(holder)) continue;
					var button = FieldOf(holder, button_message_table_[i, 1]).GetValue(holder) as Component;
					if (button == null) continue;
					string message = button_message_table_[i, 2];
					FieldOf(button, "functionName_").SetValue(button, message);
					FieldInfo target = FieldOf(button, "target_");
					var placeholder = target.GetValue(button) as GameObject;
					bool to_holder = holder.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null;
					target.SetValue(button, to_holder ? holder.gameObject : button.gameObject);
					if (placeholder != null && placeholder.name == target.Name) UnityEngine.Object.DestroyImmediate(placeholder);
				}
			}
		}

		/// <summary>
		/// The objects of name_table_ take their name.
		/// </summary>
		static void SetNames(GameObject root)
		{
			foreach (MonoBehaviour holder in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < name_table_.GetLength(0); ++i)
					if (holder != null && GameType(name_table_[i, 0]).IsInstanceOfType(holder) && FieldOf(holder, name_table_[i, 1]).GetValue(holder) is UnityEngine.Object named && named != null)
						(named as GameObject ?? ((Component)named).gameObject).name = name_table_[i, 2];
		}

		/// <summary>
		/// A scene popup's button that the scene joins to the popup: the popup's field (or the name of a button under the
		/// popup that no field holds), the message it sends the popup when clicked, and whether it carries a collider
		/// (that the popup switches).
		/// </summary>
		static readonly (string popup, string field, string message, bool collider)[] popup_buttons_ =
		{
			("AgreementPopup",	"agree_button_",	"OnAgreed",		false),
			("AgreementPopup",	"disagree_button",	"OnDisagreed",	false),
			("AgreementPopup",	"agreement_button",	"ShowAgreement",	false),
			("TitleNamePopup",	"decide_button_",	"PushDecide",	true),
			("SupportPopup",	"help_button",		"PushHelp",		false),
			("SupportPopup",	"news_button",		"PushNews",		false),
			("SupportPopup",	"legal_button",		"PushLegal",	false),
			("SupportPopup",	"back_button",		"PushBackButton",	false),
		};

		/// <summary>
		/// A scene's popups (WindowLikeUIBase) as the scene holds them: the animation that opens and closes each stops
		/// at its end (the popup waits for that), and the buttons of popup_buttons_ send their message to their popup.
		/// </summary>
		static void SetPopupContents(GameObject root)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Type popup_type = GameType("WindowLikeUIBase");
			if (popup_type == null) return;
			foreach (MonoBehaviour popup in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (!popup_type.IsInstanceOfType(popup)) continue;
				var animation = popup_type.GetField("_animation", fields).GetValue(popup) as MonoBehaviour;
				if (animation != null) animation.GetType().GetField("auto_stop_", fields).SetValue(animation, true);
				foreach (var (popup_name, field, message, collider) in popup_buttons_)
				{
					if (popup.GetType().Name != popup_name) continue;
					FieldInfo button_field = popup.GetType().GetField(field, fields);
					object held = button_field != null ? button_field.GetValue(popup) : popup.transform.Find(field);
					var button = held as GameObject ?? (held as Component)?.gameObject;
					if (button_field == null && button == null)
					{
						button = new GameObject(field);
						button.transform.SetParent(popup.transform, false);
					}
					if (button == null || button.GetComponent<UIButtonMessage>() != null) continue;
					if (collider) EngineLoop.MakeComponent<BoxCollider>(button);
					var sender = EngineLoop.MakeComponent<UIButtonMessage>(button);
					sender.target = popup.gameObject;
					sender.functionName = message;
				}
			}
		}

		/// <summary>
		/// What the game-system prefab holds beyond its blank placeholders: the menus' pool (which no menu makes), a
		/// popup prefab for each popup mode (in the order of PopupMode, as PopupSystem picks them) with its OK, back and
		/// close buttons, the sound control's audio sources (one for music, a few for sounds and voices), its
		/// transition animations (fades and the like) set to wait until played and to stop at their end, and the
		/// back-key handler on the button manager.
		/// </summary>
		static void SetPrefabContents(Component system)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

			object pool_system = system.GetType().GetProperty("pool_system").GetValue(system);
			pool_system.GetType().GetMethod("CreateTag").Invoke(pool_system, new object[] { "Menu" });

			Type popup_type = GameType("MenuCommonPopup");
			Type mode_type = GameType("PopupMode");
			var popup_prefabs = new List<Transform>();
			object popup_system = system.GetType().GetProperty("popup_system").GetValue(system);
			if (popup_type != null && mode_type != null && popup_system != null)
			{
				popup_prefabs = (List<Transform>)popup_system.GetType().GetField("prefab_list_", fields).GetValue(popup_system);
				foreach (object mode in Enum.GetValues(mode_type))
				{
					// a prefab asset outside the scene, as the engine hands one back
					var prefab = Resources.Load<GameObject>("Prefabs/Popup_" + mode);
					EngineLoop.MakeComponent(prefab, popup_type);
					foreach (var (button_name, message) in new[] { ("OkButton", "PushOkButton"), ("BackButton", "PushBackButton"), ("CloseButton", "PushCloseButton") })
					{
						var button = new GameObject(button_name);
						button.transform.SetParent(prefab.transform, false);
						var sender = EngineLoop.MakeComponent<UIButtonMessage>(button);
						sender.target = prefab;
						sender.functionName = message;
					}
					popup_prefabs.Add(prefab.transform);
				}
			}

			var sound = (Component)system.GetType().GetProperty("sound_ctrl").GetValue(system);
			Type audio_data_type = sound == null ? null : sound.GetType().GetNestedType("AudioData");
			if (audio_data_type != null)
				foreach (var (list_name, count) in new[] { ("audio_bgm_", 1), ("audio_se_", 8), ("audio_voice_", 4) })
				{
					var list = (IList)sound.GetType().GetField(list_name, fields).GetValue(sound);
					for (int i = 0; i < count; ++i)
					{
						var source = new GameObject(list_name + i);
						source.transform.SetParent(sound.transform, false);
						object data = Activator.CreateInstance(audio_data_type);
						audio_data_type.GetField("audio").SetValue(data, EngineLoop.MakeComponent<AudioSource>(source));
						list.Add(data);
					}
				}

			Type animation_type = GameType("BaseAnimation");
			if (animation_type != null)
				foreach (MonoBehaviour animation in system.GetComponentsInChildren<MonoBehaviour>(true).Concat(popup_prefabs.SelectMany(p => p.GetComponentsInChildren<MonoBehaviour>(true))))
				{
					if (!animation_type.IsInstanceOfType(animation)) continue;
					animation_type.GetField("auto_play_", fields).SetValue(animation, false);
					animation_type.GetField("auto_stop_", fields).SetValue(animation, true);
				}

			Type back_key_type = GameType("AndroidBackKey");
			var button_manager = (Component)system.GetType().GetProperty("button_manager").GetValue(system);
			if (back_key_type != null && button_manager != null && button_manager.GetComponent(back_key_type) == null)
				EngineLoop.MakeComponent(button_manager.gameObject, back_key_type);
		}
	}
}
