using System.Linq;
using Common.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebClient.Struct;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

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

		// The profile of the first of a new account's characters, chosen in the member list as `press memberCollider`
		// does, with what the game holds in the Home; once its model has loaded.
		static void FirstMembersProfile()
		{
			Scenes.HomeData();
			Scenes.Load<MemberMain>("Menu_Member");
			Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Normal);

			Press("memberCollider");
			Session.Wait(() => SceneManager.GetActiveScene().name == "Menu_Profile" && GameSystem.instance.button_system.state == ButtonState.Normal);
			Session.Wait(() => !Session.Field<ProfileModelManager>(MemberBase<ProfileMain>.Instance, "ModelManager").isLoading);
		}

		// A met character's tap opens its profile, the server's data of that character; the profile's episode button
		// opens the character's episodes from the server, set to lead back to the profile, and a plate's press plays its
		// story, which leads back to the episodes.
		[Fact]
		public void AMembersTapOpensItsProfileWhoseEpisodesPlayTheirStories()
		{
			using (var session = new Session())
			{
				FirstMembersProfile();
				MenuSystem menu = GameSystem.instance.data_system.menu_system;
				Assert.Equal(10000001, menu.SelectedMemberData.master_id);
				Assert.Equal(20000001, MemberBase<ProfileMain>.Instance.CharaData.avatar_id);
				Assert.Equal("character_full_name_01", MemberBase<ProfileMain>.Instance.ProfileManager.Name_L.Key);

				Press("EpisodeButton");
				Session.Wait(() => GameObject.Find("Episode250100001") != null);
				Assert.Equal("Menu_Profile", menu.EpisodeBackSceneName);
				Press("Episode250100001");
				Assert.Equal("data/still/Story/still_250100001.event.txt", GameSystem.instance.data_system.adventure_data_system.adventure_path
					+ GameSystem.instance.data_system.adventure_data_system.adventure_file);
				Session.Wait(() => SceneManager.GetActiveScene().name == "Adventure");
				Session.Wait(() => SceneManager.GetActiveScene().name == "Menu_Episode");
			}
		}

		// The profile's present button opens the character's presents: its rewards by intimacy (the server's one, at 100), and
		// its model, once loaded, with the character's present event from the resource server made ready to play.
		[Fact]
		public void TheProfilesPresentButtonOpensTheCharactersPresents()
		{
			using (var session = new Session())
			{
				FirstMembersProfile();
				Press("PresentButton");
				Session.Wait(() => SceneManager.GetActiveScene().name == "Menu_Present" && GameSystem.instance.button_system.state == ButtonState.Normal);

				PresentMain present = MemberBase<PresentMain>.Instance;
				Assert.Equal(100, Assert.Single(present.RewardData).intimacy);
				Session.Wait(() => !present.ModelControl.isLoading);
				Assert.True(present.AdvMain.home_event_ctrl.is_lua_load);
			}
		}
	}
}
