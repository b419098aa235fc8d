using System.IO;
using System.Linq;
using Common.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	// A new player's tutorial, step by step, through the game's own scene control (the tutorial system's): the title's end
	// asks for the Home, and the tutorial decides where each scene change leads, from the step that the server keeps.
	public class TutorialTests
	{
		// A new player signed in, with the resource server's master data, tips and resource data (as the title loads them) and the scenes
		// as the Player makes them; at a later step, told to the server as the game tells it.
		static void NewPlayer(GameDefine.TUTORIAL_FLAG step = GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_START)
		{
			Player.Boot.MakeScenes();
			foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "resources", "data", "master")))
				game.data_system.dictionary_data_system.SetDictionaryType(File.ReadAllText(file));
			game.tips_data.load("tips_data");
			game.data_system.resources_data_system.load();
			Assert.True(RunUntil(() => game.tips_data.is_load && game.data_system.resources_data_system.is_load));
			SignIn("Aoba");
			if (step == GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_START) return;
			var move = new Tutorial.TutorialMoveNextAPI();
			move.Request((int)step);
			Assert.True(RunUntil(() => move.is_end));
		}

		static string scene { get { return SceneManager.GetActiveScene().name; } }

		static GameDefine.TUTORIAL_FLAG step { get { return game.tutorial_system.newbie_tutorial_flag; } }

		/// A menu's move to another scene (its state controller's), as the player's `scene NAME` makes it, once the menu has
		/// started; the menu left.
		static MenuMainBase MoveOn()
		{
			MenuMainBase menu = null;
			Assert.True(RunUntil(() => game.scene_ctrl.isScene() && (menu = MenuMainBase.current_scene_main) != null && game.button_system.state != ButtonState.Off));
			menu.state_manager_.main_state_controller.NextScene("Home");
			return menu;
		}

		// The first story: its quest starts, the story plays in the Quest scene, its result reports the clear, and the
		// server, listing it cleared, lets the tutorial go on to the first battle; the step is the server's.
		[Fact]
		public void TheFirstStoryIsPlayedThroughItsQuestAndLeadsToTheFirstBattle()
		{
			using (new HomeTitleSession())
			{
				NewPlayer();
				game.scene_ctrl.setScene("Home");
				Assert.True(RunUntil(() => scene == "Quest"));
				Assert.Equal(131000101, game.data_system.quest_data_system.mission_id);
				Assert.Equal(new[] { "Adventure", "QuestResult" }, game.data_system.quest_data_system.scene_list);
				Assert.True(RunUntil(() => scene == "QuestResult"));

				Assert.True(RunUntil(() => step == GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_BATTLE_01));
				LogIn();
				Assert.Equal(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_BATTLE_01, step);
			}
		}

		// The first battle: the new account's first three costumes with their weapons make the party, the battle is won
		// by the player's commands, and after the Tutorial scene's pause the second story comes.
		[Fact]
		public void TheFirstBattleIsFoughtWithTheNewAccountsPartyAndLeadsToTheSecondStory()
		{
			using (new HomeTitleSession())
			{
				NewPlayer(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_BATTLE_01);
				game.scene_ctrl.setScene("Home");
				BattleMain battle = null;
				Assert.True(RunUntil(() => (battle = Object.FindObjectOfType<BattleMain>()) != null && battle.battle_state.Machine?.CurrentState is BattleStateManager.PlayerAttackCommandState));
				Assert.Equal(new long[] { 1, 2, 3 }, battle.battle_state.player_list.Select(p => p.CharaParam.costume_user_equip_param_.instance_id));

				// the player's attack (the command menu's centred button), each time that the menu asks, until the battle ends
				while (RunUntil(() => scene != "Quest" || battle.battle_state.Machine.CurrentState is BattleStateManager.PlayerAttackCommandState) && scene == "Quest")
				{
					EngineLoop.RunFrames(30);	// the menu opens
					UICamera.Click(Session.Field<GetHoveredObject>(battle.ui_control.command_battle_menu_manager, "hovered_obj_").current_hovered_object_);
					RunUntil(() => !(battle.battle_state.Machine.CurrentState is BattleStateManager.PlayerAttackCommandState));
				}
				Assert.True(RunUntil(() => scene == "Tutorial"));
				Assert.True(RunUntil(() => step == GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_ADV_02 && scene == "Quest"));
			}
		}

		// The draws and the team: each draw's script takes the player to the gacha screen and runs there (on the menu's
		// anchors), and the next move goes on to the next step; the team step's script waits at the Home, where the party is set, and the move from there
		// starts the second battle's quest.
		[Fact]
		public void TheDrawsAndTheTeamGoThroughTheirScreensToTheSecondBattle()
		{
			using (new HomeTitleSession())
			{
				NewPlayer(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_COSTUME_GASHA);
				game.scene_ctrl.setScene("Home");
				Assert.True(RunUntil(() => scene == "Menu_Gacha"));
				Assert.True(RunUntil(() => game.tutorial_system.NoTag));	// the draw's script has run its flow on the screen
				MenuMainBase costume_gacha = MoveOn();
				Assert.True(RunUntil(() => step == GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_WEAPON_GASHA && MenuMainBase.current_scene_main is MenuGachaMain weapon_gacha && weapon_gacha != costume_gacha));
				MoveOn();
				Assert.True(RunUntil(() => step == GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_TEAM && scene == "Home"));
				Assert.True(game.tutorial_system.party_initialized);
				MoveOn();

				Assert.True(RunUntil(() => step == GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_BATTLE_02 && scene == "Quest"));
				Assert.Equal(131000103, game.data_system.quest_data_system.mission_id);
			}
		}

		// The end: the Tutorial scene asks for the download, its OK goes through the Loading scene to the tutorial's end,
		// where the game logs in again and goes to the Home; the next login is past the tutorial.
		[Fact]
		public void TheEndAsksForTheDownloadAndLeadsThroughTheLoadingToTheHome()
		{
			using (new HomeTitleSession())
			{
				NewPlayer(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_ASK_PRELOAD_02);
				game.scene_ctrl.setScene("Home");
				Assert.True(RunUntil(() => scene == "Tutorial"));
				PressPopupOk();

				Assert.True(RunUntil(() => scene == "Loading"));
				Assert.True(RunUntil(() => scene == "Home"));
				Assert.Equal(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_END, step);
				Assert.False(game.tutorial_system.is_newbie_tutorial);
			}
		}
	}
}
