using System.Collections.Generic;
using Common.UI;
using MenuMemoria;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Core
{
	// Leaving a screen as a player does: the home and back buttons that send their messages as their prefabs set them,
	// the device's back key, the member list's view-mode button, the party's back button.
	public class LeavingTests
	{
		static void WaitFor(string scene)
		{
			Session.Wait(() => SceneManager.GetActiveScene().name == scene);
		}

		// The raid's top, once its boss list has turned the buttons on: its state has pushed the way to the Home on the
		// back key.
		static void RaidTop()
		{
			Scenes.MenuData("speedrun_top");
			Scenes.Load<RaidStateCtrl>("Menu_Raid");
			Session.Wait(() => GameSystem.instance.button_system.state == ButtonState.All);
		}

		[Fact]
		public void TheHomeButtonLeadsToTheHome()
		{
			using (new Session())
			{
				MemoriaStateCtrl memoria = PartyMemoria.MemoriaTests.MemoriaScreen();
				UICamera.Click(Session.Field<ButtonObj>(memoria.memoria_main.menu_home, "home_button_").gameObject);
				WaitFor("Home");
			}
		}

		// A screen whose code makes no home button has the one that the menus' state script makes.
		[Fact]
		public void TheMenusHomeButtonLeavesTheMemberListForTheHome()
		{
			using (new Session())
			{
				PartyMemoria.MemberTests.MemberScreen();
				Session.Wait(() => GameObject.Find("HomeButton") != null);
				UICamera.Click(Session.Field<ButtonObj>(GameObject.Find("HomeButton").GetComponent<MenuHomeButton>(), "home_button_").gameObject);
				WaitFor("Home");
			}
		}

		// The name board's back button does as the back key.
		[Fact]
		public void TheNameBoardsBackButtonLeavesTheRaidForTheHome()
		{
			using (new Session())
			{
				RaidTop();
				UICamera.Click(Session.Field<ButtonObj>(Object.FindObjectOfType<MenuNameBoard>(), "back_button_").gameObject);
				WaitFor("Home");
			}
		}

		// The engine hands the device's back key to the game as Escape.
		[Fact]
		public void TheDevicesBackKeyLeavesTheRaidForTheHome()
		{
			using (new Session())
			{
				RaidTop();
				Input.PressKey(KeyCode.Escape);
				WaitFor("Home");
			}
		}

		[Fact]
		public void TheMemberListsViewModeButtonOpensTheViewMode()
		{
			using (new Session())
			{
				PartyMemoria.MemberTests.MemberScreen();
				UICamera.Click(Session.Field<ButtonMessage>(MemberBase<MemberMain>.Instance, "memberToViewButton").gameObject);
				WaitFor("Menu_ViewCharacter");
			}
		}

		// The party entered from the memoria to set its presets (the server's) goes back there, nothing changed.
		[Fact]
		public void ThePartysBackButtonReturnsToTheMemoria()
		{
			using (new Session())
			{
				Scenes.MenuData();
				MemoriaStateCtrl memoria = PartyMemoria.MemoriaTests.MemoriaScreen();
				UICamera.Click(Session.Field<List<MemoriaTabButton>>(memoria.memoria_main.tab_manager, "tab_button_")[(int)TabType.kPartyScene].gameObject);
				WaitFor("Menu_Party");
				Session.Wait(() => Object.FindObjectOfType<PartyWindowManager>() != null && GameSystem.instance.button_system.state == ButtonState.All);
				UICamera.Click(Session.Field<ButtonObj>(Object.FindObjectOfType<PartyMain>().back_button_, "button_").gameObject);
				WaitFor("Menu_Memoria");
			}
		}
	}
}
