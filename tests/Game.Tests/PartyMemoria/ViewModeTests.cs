using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.PartyMemoria
{
	public class ViewModeTests
	{
		// Dress-up: leaving the view mode while editing a character's avatar keeps the outfit dressed there as the
		// character's avatar and saves it on the server.
		[Fact]
		public void LeavingTheDressUpSavesTheDressedOutfit()
		{
			using (var session = new Session())
			{
				UserParam user = Session.user;
				user.avatar_data_list.Add(new AvatarParam(3));
				var main = Session.SceneObject<CharacterViewMain>("CharacterViewMain");
				EngineLoop.RunFrame();

				MenuSystem menu = GameSystem.instance.data_system.menu_system;
				menu.is_edit_avatar = true;
				menu.edit_chara = 3;
				AvatarParam dressed = user.get_view_mode_avatar_data(3);
				dressed.body_id = 20100003;
				dressed.hair_id = 2;
				dressed.accessories_id_list = new List<int> { 71, 72 };

				main.SceneEnd();
				EngineLoop.RunFrames(30);

				AvatarParam saved = user.get_avatar_data(3);
				Assert.Equal(20100003, saved.body_id);
				Assert.Equal(new List<int> { 71, 72 }, saved.accessories_id_list);
				var stored = session.Stored("character/get_avatar");
				Assert.Equal("3", stored.GetProperty("character_id").GetString());
				Assert.Equal("20100003", stored.GetProperty("costume").GetString());
				Assert.Equal("2", stored.GetProperty("hair_style").GetString());
				Assert.Equal("71", stored.GetProperty("head").GetString());
				Assert.Equal("72", stored.GetProperty("hair").GetString());
				Assert.Equal("0", stored.GetProperty("eye").GetString());
				Assert.False(menu.is_edit_avatar);
			}
		}

		// A character's pose data asked for while the server can't be reached: the request waits on the failure popup for
		// the player's retry, in place of being sent again at once and without end.
		[Fact]
		public void AFailedPoseDataRequestWaitsForThePlayersRetry()
		{
			using (var session = new Session())
			{
				session.server.Stop();
				var api = new getViewCostume();
				api.Init();
				api.Request(3);

				Assert.True(EngineLoop.RunUntil(() => Session.game.popup_system.is_popup_open, 300));
				EngineLoop.RunFrames(30);
				Assert.Empty(Object.FindObjectsOfType<WebClient.HttpRequest>());
			}
		}
	}
}
