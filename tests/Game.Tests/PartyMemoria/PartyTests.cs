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
		// The party screen (Menu_Party) once its start has got the party (the new account's two empty presets) and made its
		// select window: a costume and weapon set in the leader's slot are saved into the preset being edited, and saving
		// sends that preset's members to the server.
		[Fact]
		public void SavingThePartySendsTheEditedPresetsMembers()
		{
			using (var session = new Session())
			{
				var costume = new UserEquipParam { id = 20100001, instance_id = 11 };
				var weapon = new UserEquipParam { id = 30100001, instance_id = 12 };
				Scenes.MenuData();
				var master = new WebClient.Struct.AllDictionary();
				master.costume.Add(new WebClient.Struct.DicCostume { costume_id = 20100001, character_id = 1000001 });
				Session.Master(master);
				Session.user.costume_list.Add(costume);
				Session.user.weapon_list.Add(weapon);
				GameSystem.instance.data_system.menu_system.set_preset_ = true;

				PartyWindowManager window = null;
				List<PartyMemoriaData> slots = null;
				PartyMain main = Scenes.Load<PartyMain>("Menu_Party");
				Session.Wait(() => (window = Object.FindObjectOfType<PartyWindowManager>()) != null
					&& (slots = Session.Field<List<PartyMemoriaData>>(window, "party_memoria_data_")).Count == 4);
				// as the select window sets the leader's slot when a costume and a weapon are picked
				slots[0].costume_ = costume;
				slots[0].weapon_ = weapon;

				window.SetParty();
				EngineLoop.RunFrames(60);

				Assert.Equal(11, main.preset_data_[0].party_data_[0].memoria_id_list_[0].costume_);
				var stored = session.Stored("quest/get_party");
				var members = stored.GetProperty("party_preset_data")[0].GetProperty("party_data");
				Assert.Equal(11, members[0].GetProperty("costume").GetInt64());
				Assert.Equal(12, members[0].GetProperty("weapon").GetInt64());
				Assert.Equal(0, members[1].GetProperty("costume").GetInt64());
				Assert.Equal(1, stored.GetProperty("last_preset_num").GetInt32());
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
	}
}
