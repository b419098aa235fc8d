using System.Collections.Generic;
using System.Linq;
using Common.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebClient.Struct;
using Xunit;

namespace Game.Tests.PartyMemoria
{
	public class MemberTests
	{
		// The member screen (Menu_Member) with the given number of characters in the master data, loaded.
		internal static MemberController[] MemberScreen(int characters)
		{
			var master = new AllDictionary();
			for (int i = 1; i <= characters; ++i) master.character.Add(new DicCharacter { character_id = 10000000 + i });
			Session.Master(master);

			MemberListManager list = Scenes.Load<MemberMain>("Menu_Member").memberListManager;
			Assert.True(EngineLoop.RunUntil(() => GameSystem.instance.button_system.state == ButtonState.Normal, 300));
			return Session.Field<Transform>(list, "MemberRoot").GetComponentsInChildren<MemberController>();
		}

		// The member list holds every character of the master data, five to a page; those the server doesn't list as
		// met (all but a new account's four) show no name and take no tap.
		[Fact]
		public void TheMemberListShowsUnmetCharactersLocked()
		{
			using (var session = new Session())
			{
				MemberController[] members = MemberScreen(7);

				Assert.Equal(7, members.Length);
				Assert.Equal(new[] { 5, 2 }, members.GroupBy(m => m.transform.parent).Select(page => page.Count()));
				Assert.All(members.Skip(4), m => Assert.Equal("???", m.memberNameLabel.text));
				UICamera.Click(members[5].memberCollider.gameObject);
				Assert.NotEqual(ButtonState.Off, GameSystem.instance.button_system.state);
				Assert.False(MemberBase<MemberMain>.Instance.is_runnning_api_);
			}
		}

		// A met character's tap opens its profile, the character's details keyed by its id; the profile's episode
		// button opens the episodes, set to lead back to the profile.
		[Fact]
		public void AMembersTapOpensItsProfileWhichLeadsToItsEpisodes()
		{
			using (var session = new Session())
			{
				MemberController member = MemberScreen(4)[2];
				// as the list sets up a character that the server lists as met
				member.SetCharacterData(new CharacterListData { master_id = 10000003, status = 1 }, false);
				member.memberCollider.enabled = true;

				UICamera.Click(member.memberCollider.gameObject);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Menu_Profile", 600));

				MenuSystem menu = GameSystem.instance.data_system.menu_system;
				Assert.Equal(10000003, menu.SelectedMemberData.master_id);
				EngineLoop.RunFrames(5);
				ProfileViewManager profile = MemberBase<ProfileMain>.Instance.ProfileManager;
				Assert.Equal("character_full_name_03", profile.Name_L.Key);
				Assert.Equal("birthday_10000003", profile.BirthDay_L.Key);

				UICamera.Click(GameObject.Find("EpisodeButton"));
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Menu_Episode", 600));
				Assert.Equal("Menu_Profile", menu.EpisodeBackSceneName);
			}
		}
	}
}
