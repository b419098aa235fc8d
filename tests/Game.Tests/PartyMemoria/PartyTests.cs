using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelraLio;
using UnityEngine;
using Xunit;

namespace Game.Tests.PartyMemoria
{
	public class PartyTests
	{
		static List<MenuPartyCharacterWindow> Slots(PartyWindowManager window)
		{
			return Session.Field<List<MenuPartyCharacterWindow>>(window, "character_window_");
		}

		// A touch on a button of the Player's scene or prefab.
		static void Press(GameObject button)
		{
			UICamera.Click(button);
			EngineLoop.RunFrames(30);
		}

		// The party screen (Menu_Party) as the memoria's party tab enters it, to edit the presets, with the master data and
		// the new account's memoria that the game holds in the Home: its start gets the presets and makes its select
		// window with a window for each slot, its buttons on; its state controller finds each prefab that it creates
		// (no warning of one not found, no exception).
		static PartyWindowManager Open()
		{
			GameSystem.instance.data_system.menu_system.set_preset_ = true;
			PartyWindowManager window = null;
			string log = Session.ErrorLog(() =>
			{
				Scenes.Load<PartyMain>("Menu_Party");
				Session.Wait(() => (window = Object.FindObjectOfType<PartyWindowManager>()) != null && Slots(window).Count == 4);
				EngineLoop.RunFrames(30);
			});
			Assert.DoesNotContain(log.Split('\n'), line => line.StartsWith("Exception") || line.StartsWith("Warning"));
			return window;
		}

		// The first preset holds the tutorial's team, as its team step saves it (quest/set_party of the costumes and
		// weapons 0 to 3, preset 0).
		static PartyWindowManager OpenWithTheTutorialsTeam()
		{
			Scenes.HomeData();
			List<UserEquipParam> costumes = Session.user.costume_list, weapons = Session.user.weapon_list;
			var team = new setPartyAPI();
			team.Request(1000, costumes[0].instance_id, weapons[0].instance_id, costumes[1].instance_id, weapons[1].instance_id,
				costumes[2].instance_id, weapons[2].instance_id, costumes[3].instance_id, weapons[3].instance_id, 0, 0, string.Empty);
			Session.Wait(() => team.is_end);
			return Open();
		}

		[Fact]
		public void TheTutorialsTeamIsShownInTheSlotsWithItsPower()
		{
			using (new Session())
			{
				PartyWindowManager window = OpenWithTheTutorialsTeam();

				List<UserEquipParam> costumes = Session.user.costume_list.Take(4).ToList(), weapons = Session.user.weapon_list.Take(4).ToList();
				Assert.Equal(costumes.Select(c => c.instance_id), Slots(window).Select(slot => slot.memoria_.costume_.instance_id));
				Assert.Equal(weapons.Select(w => w.instance_id), Slots(window).Select(slot => slot.memoria_.weapon_.instance_id));
				Assert.Equal(Seven.GetTeamCombatPower(new Team(null, costumes, weapons)).ToString(), Session.Field<UILabel>(window, "team_pow_label_").text);
			}
		}

		// The arrows move to the second preset (empty) and back to the first, wrapping.
		[Fact]
		public void TheArrowsSwitchThePresets()
		{
			using (new Session())
			{
				PartyWindowManager window = OpenWithTheTutorialsTeam();
				long leader = Slots(window)[0].memoria_.costume_.instance_id;

				Press(Session.Field<GameObject>(window, "right_button_"));
				Assert.Equal(1, window.select_preset_);
				Assert.All(Slots(window), slot => Assert.Equal(0, slot.memoria_.costume_.instance_id));
				Press(Session.Field<GameObject>(window, "right_button_"));
				Assert.Equal(0, window.select_preset_);
				Assert.Equal(leader, Slots(window)[0].memoria_.costume_.instance_id);
				Press(Session.Field<GameObject>(window, "left_button_"));
				Assert.Equal(1, window.select_preset_);
			}
		}

		// The leader's costume and weapon picked from their lists (the slot's empty icons open them) are saved with the
		// save button (quest/set_party), which goes back to the memoria screen; the party entered again shows them.
		[Fact]
		public void ACostumeAndWeaponPickedAndSavedAreShownOnEnteringAgain()
		{
			using (new Session())
			{
				Scenes.HomeData();
				PartyWindowManager window = Open();
				MenuPartyCharacterWindow leader = Slots(window)[0];

				Press(Session.Field<GameObject>(leader, "empty_icon_"));
				UserEquipParam costume = GameObject.Find("CostumeIcon_0").GetComponent<MenuEquipIcon>().GetEquipData();
				Press(GameObject.Find("CostumeIcon_0"));
				Press(Session.Field<GameObject>(leader, "empty_weapon_"));
				UserEquipParam weapon = GameObject.Find("WeaponIcon_0").GetComponent<MenuEquipIcon>().GetEquipData();
				Press(GameObject.Find("WeaponIcon_0"));
				Assert.Same(costume, leader.memoria_.costume_);
				Assert.Same(weapon, leader.memoria_.weapon_);

				Press(Session.Field<GameObject>(window, "start_button_"));
				Session.Wait(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu_Memoria");
				leader = Slots(Open())[0];
				Assert.Equal(costume.instance_id, leader.memoria_.costume_.instance_id);
				Assert.Equal(weapon.instance_id, leader.memoria_.weapon_.instance_id);
			}
		}

		// A stored team whose summon the user no longer holds is shown without it: the screen opens with no exception.
		[Fact]
		public void AStoredTeamWithASummonNoLongerHeldIsShown()
		{
			using (new Session())
			{
				Scenes.HomeData();
				List<UserEquipParam> costumes = Session.user.costume_list, weapons = Session.user.weapon_list;
				int summon_id = 999999;
				Assert.Null(Session.user.summon_list.Find(summon => summon.summon_id == summon_id));
				var team = new setPartyAPI();
				team.Request(1000, costumes[0].instance_id, weapons[0].instance_id, 0, 0, 0, 0, 0, 0, summon_id, 0, string.Empty);
				Session.Wait(() => team.is_end);

				PartyWindowManager window = Open();
				Assert.Equal(costumes[0].instance_id, Slots(window)[0].memoria_.costume_.instance_id);
			}
		}

		// A team whose leader's slot is cleared is refused at the start, and nothing is saved.
		[Fact]
		public void TheStartWithNoLeaderIsRefused()
		{
			using (var session = new Session())
			{
				PartyWindowManager window = OpenWithTheTutorialsTeam();

				Press(Slots(window)[0].transform.Find("ClearButton").gameObject);
				Press(Session.Field<GameObject>(window, "start_button_"));

				Assert.Equal("sortie_error_no_leader", GameSystem.instance.popup_system.param_.popup_text_key_);
				Assert.NotEqual(0, session.Stored("quest/get_party").GetProperty("party_preset_data")[0].GetProperty("party_data")[0].GetProperty("costume").GetInt64());
			}
		}

		// A new account's memoria and characters, as the game fetches them from the server with the resource server's
		// master data: the costumes 0 to 3 with the weapons 0, 2, 1, 3, as the tutorial's second battle takes them, are a
		// team of four characters, each of them met.
		[Fact]
		public void ANewAccountHoldsTheTutorialsTeamOfFourCharacters()
		{
			using (var session = new Session())
			{
				foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "resources", "data", "master")))
					GameSystem.instance.data_system.dictionary_data_system.SetDictionaryType(File.ReadAllText(file));
				var inventory = new getAllInventoryAPI();
				inventory.Request();
				Session.Wait(() => inventory.is_end);
				var characters = new getAllCharacterListAPI();
				characters.Request();
				Session.Wait(() => characters.is_end);

				List<UserEquipParam> costumes = new[] { 0, 1, 2, 3 }.Select(i => Session.user.costume_list[i]).ToList();
				List<UserEquipParam> weapons = new[] { 0, 2, 1, 3 }.Select(i => Session.user.weapon_list[i]).ToList();
				Assert.Equal(Validation.TeamValidationResult.OK, Validation.ValidateTeam(new Team(null, costumes, weapons)));
				Assert.Equal(costumes.Select(c => c.id.GetCharacterId_Full()), Session.user.character_param.Select(c => c.character_id));
			}
		}

		// A team whose second costume asks for another weapon than the one it holds misses a required equip, though the
		// leader's pair asks for nothing.
		[Fact]
		public void ATeamFailsOnALaterSlotMissingItsRequiredWeapon()
		{
			using (new Session())
			{
				foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "resources", "data", "master")))
					GameSystem.instance.data_system.dictionary_data_system.SetDictionaryType(File.ReadAllText(file));
				GameSystem.instance.data_system.dictionary_data_system.SetDictionaryType("{\"response\": {\"dictionary\": {\"requirement\": [{\"content_id\": 20002001, \"content_id_pair\": 30000021}]}}}");
				var inventory = new getAllInventoryAPI();
				inventory.Request();
				Session.Wait(() => inventory.is_end);

				var team = new Team(null, Session.user.costume_list.Take(4).ToList(), Session.user.weapon_list.Take(4).ToList());
				Assert.Equal(Validation.TeamValidationResult.MissingRequiredEquip, Validation.ValidateTeam(team));
			}
		}

		// The auto organization's summon ranking: the highest limit break first, the summon id only between equals.
		[Fact]
		public void AutoOrganizationRanksSummonsByLimitBreakFirst()
		{
			var summons = new List<WebClient.Struct.SummonData>
			{
				new WebClient.Struct.SummonData { summon_id = 1, limit_break = 0 },
				new WebClient.Struct.SummonData { summon_id = 2, limit_break = 3 },
				new WebClient.Struct.SummonData { summon_id = 3, limit_break = 3 },
			};
			Assert.Equal(new[] { 2, 3, 1 }, AutoOrganization.SummonsesOrderBy(summons).Select(s => s.summon_id));
		}
	}
}
