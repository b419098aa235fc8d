using System.Linq;
using Common.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.PartyMemoria
{
	public class MemberTests
	{
		// What the game holds in the Home, and its texts from the resource server's bundle.
		static void HomeDataAndTexts()
		{
			Scenes.HomeData();
			GameSystem.instance.text_manager.load();
			Session.Wait(() => GameSystem.instance.text_manager.is_load);
		}

		// The member screen (Menu_Member) with what the game holds in the Home, loaded.
		internal static MemberController[] MemberScreen()
		{
			HomeDataAndTexts();
			MemberListManager list = Scenes.Load<MemberMain>("Menu_Member").memberListManager;
			Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Normal);
			return Session.Field<Transform>(list, "MemberRoot").GetComponentsInChildren<MemberController>();
		}

		// The member list holds every character of the master data (the resource server's: the new account's four, which
		// the server lists as met, and a fifth), each met one named; the unmet one shows no name and takes no tap.
		[Fact]
		public void TheMemberListNamesTheMetCharactersAndLocksTheUnmetOne()
		{
			using (var session = new Session())
			{
				MemberController[] members = MemberScreen();

				Assert.Equal(new[] { "character_name_01", "character_name_02", "character_name_03", "character_name_04", "???" }, members.Select(m => m.memberNameLabel.text));
				Assert.Equal(new[] { "character_english_name_01", "character_english_name_02", "character_english_name_03", "character_english_name_04", "???" }, members.Select(m => m.EnglishNameLabel.text));
				UICamera.Click(members[4].memberCollider.gameObject);
				Assert.NotEqual(ButtonState.Off, GameSystem.instance.button_system.state);
				Assert.False(MemberBase<MemberMain>.Instance.is_runnning_api_);
			}
		}

		// The profile of the first of a new account's characters, chosen in the member list as `press memberCollider`
		// does, with what the game holds in the Home; once its model has loaded.
		internal static void FirstMembersProfile()
		{
			HomeDataAndTexts();
			Scenes.Load<MemberMain>("Menu_Member");
			Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.Normal);

			Press("memberCollider");
			Session.Wait(() => SceneManager.GetActiveScene().name == "Menu_Profile" && GameSystem.instance.button_system.state == ButtonState.Normal);
			Session.Wait(() => !Session.Field<ProfileModelManager>(MemberBase<ProfileMain>.Instance, "ModelManager").isLoading);
		}

		// A met character's tap opens its profile, the server's data of that character, with its texts; the profile's
		// episode button opens the character's episodes from the server, set to lead back to the profile, and a plate's
		// press plays its story, which leads back to the episodes.
		[Fact]
		public void AMembersTapOpensItsProfileWhoseEpisodesPlayTheirStories()
		{
			using (var session = new Session())
			{
				FirstMembersProfile();
				MenuSystem menu = GameSystem.instance.data_system.menu_system;
				Assert.Equal(10000001, menu.SelectedMemberData.master_id);
				Assert.Equal(20000001, MemberBase<ProfileMain>.Instance.CharaData.avatar_id);
				ProfileViewManager profile = MemberBase<ProfileMain>.Instance.ProfileManager;
				Assert.Equal("character_full_name_01", profile.Name_L.text);
				Assert.Equal(new[] { "birthday", "hobby", "constellation", "like", "bloodtype", "hate", "height", "cv", "selfintro" }.Select(text => text + "_10000001"),
					new[] { profile.BirthDay_L, profile.Hobby_L, profile.Constellation_L, profile.Like_L, profile.BloodType_L, profile.Hate_L, profile.Height_L, profile.CV_L, profile.SelfIntro_L }.Select(label => label.text));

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
	}
}
