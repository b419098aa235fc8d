/*
 * Builds a launcher button in a scene and feeds it launcher data. It checks how new_badge becomes
 * the badge's label and width, and how the arena's entry in content_open_status decides whether a
 * press reaches the callback or brings up a popup.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using Xunit;
using static Game.Tests.HomeTitle.HomeTitleSession;

namespace Game.Tests.HomeTitle
{
	public class HomeLauncherTests
	{
		// A launcher button as its prefab makes it: an icon and a label key for each launcher type.
		static HomeUIButton Launcher()
		{
			var button = Session.SceneObject<HomeUIButton>("launcher");
			// Left null, since these tests look only at the badge, its count and the collider.
			Session.SetField(button, "icon_path_", new string[9]);
			Session.SetField(button, "label_key_", new string[9]);
			return button;
		}

		[Fact]
		public void ABadgeShowsItsCountUpTo99AndAMarkForTheTwoCodes()
		{
			using (new HomeTitleSession())
			{
				HomeUIButton button = Launcher();
				UISprite badge = Session.Field<UISprite>(button, "batch_sprite_");
				UILabel count = Session.Field<UILabel>(button, "batch_label_");
				// 7 shows as "7" at width 42; 150, past 99, shows as "99+" at the wider 66; -1
				// gives the mark at 42 and -2 gives "New" at 66.
				foreach (var (code, text, width) in new[] { (7, "7", 42), (150, "99+", 66), (-1, "！", 42), (-2, "New", 66) })
				{
					button.SetLauncherData(new LauncherInfo { new_badge = code }, (int)LauncherButtonType.Gift, null);
					Assert.True(badge.enabled);
					Assert.Equal(text, count.text);
					Assert.Equal(width, badge.width);
				}
				// A count of 0 turns both the sprite and the label off.
				button.ResetBadgeCount(0);
				Assert.False(badge.enabled);
				Assert.False(count.enabled);
			}
		}

		[Fact]
		public void TheArenaLauncherOpensOnlyOnceTheArenaIsOpen()
		{
			using (new HomeTitleSession())
			{
				var pressed = new List<int>();
				HomeUIButton button = Launcher();
				// With the list's only entry 0, the arena counts as closed: the collider and the
				// badge are off even though the badge count is 3.
				user.content_open_status = new List<int> { 0 };
				button.SetLauncherData(new LauncherInfo { new_badge = 3 }, (int)LauncherButtonType.Arena, (type, open) => pressed.Add(type));
				Assert.False(Session.Field<BoxCollider>(button, "collider_").enabled);
				Assert.False(Session.Field<UISprite>(button, "batch_sprite_").enabled);
				// The collider is off, so the press is made by calling PushButton directly.
				button.PushButton();
				// the arena's opening condition, in place of the arena
				Assert.Empty(pressed);
				PressPopupOk();

				// The open status is read when SetLauncherData runs, so the data is set again
				// after the change; the press then hands the arena's type to the callback.
				user.content_open_status = new List<int> { 1 };
				button.SetLauncherData(new LauncherInfo { new_badge = 3 }, (int)LauncherButtonType.Arena, (type, open) => pressed.Add(type));
				Assert.True(Session.Field<BoxCollider>(button, "collider_").enabled);
				button.PushButton();
				Assert.Equal(new[] { (int)LauncherButtonType.Arena }, pressed);
			}
		}
	}
}
