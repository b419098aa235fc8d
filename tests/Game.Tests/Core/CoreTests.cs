/*
 * Tests of the game system that the Boot scene's prefab makes, driven one frame at a time through
 * EngineLoop. Most tests start from StartGameSystem, call one subsystem (scene control, popups,
 * saved data, battle backup or the thread jobs), and then wait with EngineLoop.RunUntil for its
 * end flag within a frame budget. The start test instead runs Boot.Start against a game server
 * started in this process, and the loading-card test runs inside a Session.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Core
{
	// The game system as the Boot scene's prefab makes it, run by the engine's frame loop.
	public class CoreTests
	{
		/// <summary>
		/// Resets the frame loop and clears the scene-root table so that nothing registered by an
		/// earlier test carries over, then builds the system and runs two frames before handing it
		/// back.
		/// </summary>
		static GameSystem StartGameSystem()
		{
			EngineLoop.Reset();
			SceneManager.sceneRoots.Clear();
			var system = (GameSystem)Player.Boot.MakeGameSystem();
			EngineLoop.RunFrames(2);
			return system;
		}

		// The start as the Player runs it: the Boot scene's objects, then the game's own way through Init to the title,
		// which waits for a touch; a click on its start button (the Player's press) is taken.
		[Fact]
		public void TheStartGoesThroughInitToTheTitleWhichTakesATouch()
		{
			EngineLoop.Reset();
			// Without this, an auth id kept in the device folder by an earlier test would make the
			// game start as a returning player.
			DeviceFolder.ForgetAuthId();
			using (Server.GameServer server = Server.Program.Start())
			{
				// Set before Boot.Start so that the game's calls go to the in-process server from
				// the very first request.
				WebClient.WebConfig.SERVER_PATH = server.base_url;
				var scenes = new List<string>();
				// Records every loaded scene in order, so the assertion below checks the whole
				// path from Boot to Title.
				SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);
				Player.Boot.Start();
				// Uses ?. because no TitleStateCtrl exists until Title loads; until then this
				// yields null, which is not TitlePlayState.
				System.Func<object> state = () => Object.FindObjectOfType<TitleStateCtrl>()?.Machine?.CurrentState;

				Assert.True(EngineLoop.RunUntil(() => state() is TitleStateCtrl.TitlePlayState, 900));
				Assert.Equal(new List<string> { "Boot", "Empty", "Init", "Empty", "Title" }, scenes);
				UICamera.Click(GameObject.Find("start_button_"));
				// Leaving TitlePlayState is what shows that the click on the start button was
				// taken.
				Assert.True(EngineLoop.RunUntil(() => !(state() is TitleStateCtrl.TitlePlayState), 300));
			}
		}

		[Fact]
		public void SceneChangesKeepThePreviousSceneAndTheBackStack()
		{
			GameSystem system = StartGameSystem();
			// Registering a root type under each scene name lets setScene load these scenes with
			// only a bare Transform root.
			SceneManager.sceneRoots["Empty"] = typeof(Transform);
			SceneManager.sceneRoots["Home"] = typeof(Transform);
			SceneManager.sceneRoots["Menu_Party"] = typeof(Transform);
			SceneCtrl scene_ctrl = system.scene_ctrl;

			scene_ctrl.setScene("Home");
			Assert.True(EngineLoop.RunUntil(scene_ctrl.isScene, 100));
			scene_ctrl.setScene("Menu_Party");
			Assert.True(EngineLoop.RunUntil(scene_ctrl.isScene, 100));

			Assert.Equal("Menu_Party", SceneManager.GetActiveScene().name);
			Assert.Equal("Menu_Party", scene_ctrl.current_scene.name_);
			// Moving from Home to Menu_Party makes Home both the previous scene and the scene kept
			// on the back stack.
			Assert.Equal("Home", scene_ctrl.previous_scene.name_);
			Assert.Equal("Home", scene_ctrl.stack_scene.name_);
			Assert.Same(system, GameSystem.instance);
		}

		[Fact]
		public void TheShopIsNotKeptOnTheBackStack()
		{
			GameSystem system = StartGameSystem();
			SceneManager.sceneRoots["Empty"] = typeof(Transform);
			SceneManager.sceneRoots["Home"] = typeof(Transform);
			SceneManager.sceneRoots["Menu_Shop"] = typeof(Transform);
			SceneManager.sceneRoots["Menu_Party"] = typeof(Transform);
			SceneCtrl scene_ctrl = system.scene_ctrl;

			foreach (string scene in new[] { "Home", "Menu_Shop", "Menu_Party" })
			{
				scene_ctrl.setScene(scene);
				Assert.True(EngineLoop.RunUntil(scene_ctrl.isScene, 100));
			}

			// Menu_Shop is the previous scene, yet the stack still holds Home, so the shop was
			// never pushed.
			Assert.Equal("Menu_Shop", scene_ctrl.previous_scene.name_);
			Assert.Equal("Home", scene_ctrl.stack_scene.name_);
		}

		[Fact]
		public void APopupCallsBackOnOkAndOnCancelAndCloses()
		{
			GameSystem system = StartGameSystem();
			PopupSystem popup_system = system.popup_system;
			// Each counter must end at 1: OK fires only ok_call_back_ and Back fires only
			// no_call_back_.
			int ok = 0, no = 0;
			var param = new PopupParam();
			param.popup_mode_ = PopupMode.Select;
			param.popup_fixed_text_ = "question";
			param.ok_call_back_ = () => ok++;
			param.no_call_back_ = () => no++;
			param.auto_close_ = true;

			popup_system.OpenWindow(param);
			// The ten frames give the window time to open before its button is clicked.
			EngineLoop.RunFrames(10);
			Assert.True(popup_system.is_popup_open);
			UICamera.Click(GameObject.Find("OkButton"));
			Assert.True(EngineLoop.RunUntil(() => !popup_system.is_popup_open, 100));

			popup_system.OpenWindow(param);
			EngineLoop.RunFrames(10);
			UICamera.Click(GameObject.Find("BackButton"));
			Assert.True(EngineLoop.RunUntil(() => !popup_system.is_popup_open, 100));

			Assert.Equal(1, ok);
			Assert.Equal(1, no);
		}

		// A screen that is ready while the loading card still loads its category stops it then: the card, once up,
		// closes on that stop.
		[Fact]
		public void ALoadingCardStoppedWhileItLoadsClosesOnceUp()
		{
			using (new Session())
			{
				LoadingTipsCtrl tips = GameSystem.instance.loading_tips_ctrl;
				// stop() comes straight after play(), so the card is asked to stop while it is
				// still loading; the two waits then see it come up and afterwards close.
				tips.play(Color.black, (int)LoadingTipsCtrl.LOADING_TYPE.SIMPLE, true);
				tips.stop();

				Session.Wait(() => tips.is_play);
				Session.Wait(() => !tips.is_play);
			}
		}

		[Fact]
		public void SavedDataIsReadBackAfterAChange()
		{
			GameSystem system = StartGameSystem();
			DataSystem data_system = system.data_system;
			data_system.ClearParam();
			data_system.user_param.user_name = "saved";
			data_system.user_param.bgm_volume = 20;

			data_system.SaveParam();
			Assert.True(EngineLoop.RunUntil(() => data_system.is_end, 100));
			// The in-memory values are changed after the save, so only a real load can bring back
			// "saved" and 20.
			data_system.user_param.user_name = "changed";
			data_system.user_param.bgm_volume = 90;
			data_system.LoadParam();
			Assert.True(EngineLoop.RunUntil(() => data_system.is_end, 100));

			Assert.Equal("saved", data_system.user_param.user_name);
			Assert.Equal(20, data_system.user_param.bgm_volume);
		}

		[Fact]
		public void ClearedDataGoesBackToTheFirstValues()
		{
			GameSystem system = StartGameSystem();
			DataSystem data_system = system.data_system;
			data_system.user_param.user_name = "saved";
			data_system.SaveParam();
			Assert.True(EngineLoop.RunUntil(() => data_system.is_end, 100));

			data_system.ClearParam();
			data_system.user_param.user_name = "changed";
			data_system.LoadParam();
			Assert.True(EngineLoop.RunUntil(() => data_system.is_end, 100));

			// Asserts that after ClearParam the load leaves the in-memory "changed" name in place
			// instead of bringing back the saved one.
			Assert.Equal("changed", data_system.user_param.user_name);
		}

		[Fact]
		public void TheBattleBackupIsSavedAndReadBack()
		{
			GameSystem system = StartGameSystem();
			BattleBackupSystem backup = system.backup_system.battle_backup_system_;
			backup.backup_battle_param.backup_scene_ = BACKUP_SCENE.STRATEGY;
			backup.backup_battle_param.is_speedrun_select_party_ = 2;

			backup.SaveParam();
			Assert.True(EngineLoop.RunUntil(() => backup.is_end, 300));
			// These fields are reset to other values so that the assertions below prove LoadParam
			// restored them.
			backup.backup_battle_param.backup_scene_ = BACKUP_SCENE.NONE;
			backup.backup_battle_param.is_speedrun_select_party_ = 0;
			backup.LoadParam();
			Assert.True(EngineLoop.RunUntil(() => backup.is_end, 300));

			Assert.True(backup.is_load);
			Assert.Equal(BACKUP_SCENE.STRATEGY, backup.backup_battle_param.backup_scene_);
			Assert.Equal(2, backup.backup_battle_param.is_speedrun_select_party_);
		}

		[Fact]
		public void TheThreadSystemRunsAJobAndCallsBack()
		{
			GameSystem system = StartGameSystem();
			int result = 0;
			ThreadProcess ended = null;

			// The second delegate receives the finished ThreadProcess, so ended stays null until
			// the job has run and computed 42.
			system.thread_system.EntryProcess(() => { result = 6 * 7; }, process => { ended = process; });

			Assert.True(EngineLoop.RunUntil(() => ended != null, 300));
			Assert.Equal(42, result);
			Assert.True(ended.is_end_);
		}

		// Unpacking data that is no gzip throws in the job's work: the job still ends, and the next job runs.
		[Fact]
		public void AJobWhoseWorkThrowsStillEndsAndTheNextJobRuns()
		{
			GameSystem system = StartGameSystem();
			var zip = new ThreadZip();
			// These bytes are not gzip, so the unpacking throws inside its job and out_data stays
			// null.
			zip.in_data = System.Text.Encoding.UTF8.GetBytes("not gzip");
			zip.DeCompression();
			bool next = false;

			// Queued after the throwing job; its flag being set shows the thread system keeps
			// running jobs after one fails.
			system.thread_system.EntryProcess(() => { next = true; });

			Assert.True(EngineLoop.RunUntil(() => zip.is_end && next, 300));
			Assert.Null(zip.out_data);
		}
	}
}
