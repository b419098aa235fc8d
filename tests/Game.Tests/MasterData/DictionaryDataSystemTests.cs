/*
 * Feeds master-data answers to the dictionary data system and checks what its lookups then return.
 * The literal answer checks field mapping, for example str becoming attack and element 2 becoming
 * Attribute.Fire. It also checks that a section is found both by mission id and through its
 * chapter. Other cases use an answer fetched through getDictionaryAPI from a locally started
 * server, and answers that lack a table, which keep that table's old rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient;
using Xunit;

namespace Game.Tests.MasterData
{
	// The master API's answer (master/get_dictionary) fills the dictionaries that the screens read.
	public class DictionaryDataSystemTests
	{
		// A character, a weapon and a story of one chapter with one adventure section, as the answer carries them.
		const string k_answer = "{\"dictionary\":{"
			+ "\"character\":[{\"character_id\":10000005,\"personality\":2,\"select_flag\":1,\"str\":40}],"
			+ "\"weapon\":[{\"weapon_id\":300000101,\"rarity\":3,\"weapon_type\":2,\"element\":2,\"max_atk\":800,"
			+ "\"skill_list\":[{\"skill_id\":[80000101]}],\"attack_type\":[4],\"attack_value\":[2]}],"
			+ "\"story_list\":[{\"title\":\"story\",\"chapter_list\":[{\"title\":\"chapter\",\"difficulty\":[{\"secsion_list\":["
			+ "{\"mission_id\":131020103,\"type\":7,\"stamina\":5,\"enemy_list\":[{\"enemy_id\":90000001,\"is_boss\":1}]}]}]}]}]"
			+ "}}";

		static DictionaryDataSystem NewSystem()
		{
			// Resetting first, so that no object from an earlier test is left in the scene.
			EngineLoop.Reset();
			return Session.SceneObject<DictionaryDataSystem>("DictionaryDataSystem");
		}

		[Fact]
		public void TheAnswerGivesTheCharacterWeaponAndChapterThatScreensLookUp()
		{
			DictionaryDataSystem system = NewSystem();
			system.SetDictionary(k_answer);

			DictionaryCharacter character = system.GetCharacterDictionary(10000005);
			Assert.Equal((CharacterPersonality)2, character.personality);
			Assert.Equal(40, character.attack);
			Assert.True(character.select_flag);

			DictionaryWeapon weapon = system.GetWeaponDictionary(300000101);
			Assert.Equal((Weapon)2, weapon.weapon_kind);
			Assert.Equal(Attribute.Fire, weapon.attribute);	// the server counts elements one above Attribute
			Assert.Equal(3, weapon.rare);
			Assert.Equal(800, weapon.max_param_.attack_);
			Assert.Equal(new List<int> { 80000101 }, weapon.GetUseSubSkillList(1));
			Assert.Equal(new List<int> { 4 }, weapon.killer_kind_list_);
			Assert.Equal(new List<int> { 2 }, weapon.killer_rate_);

			DictionaryStoryData story = system.GetStoryDataDictionary(2);
			DictionaryChapterData chapter = system.GetChapterDataDictionary(2, story.chapter_id[0]);
			Assert.Equal("chapter", chapter.title);
			DictionarySectionData section = system.GetSectionDataDictionary(131020103);
			// Assert.Same shows that the lookup by mission id returns the very object held in the
			// chapter's difficulty list.
			Assert.Same(chapter.difficulty[0].secsion_list[0], section);
			Assert.Equal("01", section.adventure_number);
			Assert.Equal(90000001, section.enemy_list[0].enemy_id);
		}

		[Fact]
		public void TheDictionaryCallThatTheServerAnswersWithNoDataLeavesWorkingEmptyTables()
		{
			using (var server = Server.Program.Start())
			{
				EngineLoop.Reset();
				GameSystem game_system = Session.SceneObject<GameSystem>("GameSystem");
				EngineLoop.RunFrame();

				// SERVER_PATH is global, so it is restored in finally and later tests get their
				// old path back even if the request fails.
				string server_path = WebConfig.SERVER_PATH;
				string log;
				var api = new getDictionaryAPI();
				try
				{
					WebConfig.SERVER_PATH = server.base_url;
					log = Session.ErrorLog(() =>
					{
						api.Request();
						// The wait is capped at 600 frames; one more frame runs before the error
						// log capture ends.
						Assert.True(EngineLoop.RunUntil(() => api.is_end, 600));
						EngineLoop.RunFrame();
					});
				}
				finally
				{
					WebConfig.SERVER_PATH = server_path;
				}

				// Nothing on the way from the answer into the tables went wrong.
				Assert.False(api.is_error);
				Assert.DoesNotContain("Dictionary", log);
				DictionaryDataSystem system = game_system.data_system.dictionary_data_system;
				Assert.Equal(0, system.GetCharacterDictionaryDataNum());
				Assert.Null(system.GetWeaponDictionary(300000101));
				// powerup_dictionary is indexed at 0 with no null check, so an empty answer must
				// still leave a first entry whose num is 0.
				Assert.Equal(0, system.powerup_dictionary[0].num);
			}
		}

		[Fact]
		public void AnAnswerWithoutATableKeepsWhatTheTableHeld()
		{
			DictionaryDataSystem system = NewSystem();

			system.SetDictionary("{\"dictionary\":{}}");
			Assert.Equal(0, system.GetCharacterDictionaryDataNum());
			Assert.Null(system.GetWeaponDictionary(300000101));
			Assert.Equal(0, system.GetStoryCount());

			system.SetDictionary(k_answer);
			// An answer holding only characters replaces that table: 10000005 is gone and 10000006
			// is present. The weapon table is absent from it and keeps 300000101.
			system.SetDictionary("{\"dictionary\":{\"character\":[{\"character_id\":10000006}]}}");
			Assert.Null(system.GetCharacterDictionary(10000005));
			Assert.NotNull(system.GetCharacterDictionary(10000006));
			Assert.NotNull(system.GetWeaponDictionary(300000101));
		}
	}
}
