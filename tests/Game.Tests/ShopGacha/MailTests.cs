/*
 * Each test builds a fresh scene with a logged-in user and opens the mailbox screen with
 * OpenMailbox. It then drives the screen's MailListHolder directly, either through a list fetched
 * from the server or one set by hand, and attaches the requestor or flow under test.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using Xunit;

namespace Game.Tests.ShopGacha
{
	// The present box (Menu_Mailbox): the list asked of the server (MailListRequestor into MailListHolder), what
	// of it the open-all button may take, and the deletion of the read ones (DeleteLumpRequestor).
	public class MailTests
	{
		static MailboxMain OpenMailbox(ShopGachaScene scene)
		{
			var main = Session.SceneObject<MailboxMain>("MenuMailboxMain");
			// One frame runs so the new object's Start has run before the test reaches its holder.
			EngineLoop.RunFrame();
			return main;
		}

		/// <summary>
		/// The gift carries one item, and its invalid flag is left unset, so it counts as unread.
		/// </summary>
		static GiftData Gift(int gift_id, int item_id, int count)
		{
			var gift = new GiftData { gift_id = gift_id, title = "gift" + gift_id };
			gift.item_info.Add(new ItemInfo { id = item_id, cnt = count });
			return gift;
		}

		[Fact]
		public void ListIsAskedOfTheServerAndHeldForTheScreen()
		{
			using (var scene = new ShopGachaScene())
			{
				MailboxMain main = OpenMailbox(scene);
				var requestor = new GameObject("MailListRequestor");
				requestor.transform.SetParent(main.mail_list_holder.transform, false);
				// The object is inactive while its component is added; OnSpawned is then sent by
				// hand to start the request.
				requestor.SetActive(false);
				EngineLoop.MakeComponent<MailListRequestor>(requestor);
				requestor.SetActive(true);
				requestor.SendMessage("OnSpawned");

				// The version rises once the server's answer is held; the new user's box comes
				// back empty, so nothing is open-all material.
				Session.Wait(() => main.mail_list_holder.list_data_version > 0);
				Assert.Empty(main.mail_list_holder.SortedMailList);
				Assert.False(main.mail_list_holder.any_items_in_lump);
			}
		}

		[Fact]
		public void OnlyUnreadPresentsOutsideTheKindsKeptForOneByOneCountForOpenAll()
		{
			using (var scene = new ShopGachaScene())
			{
				const int kGachaTicket = 70500001, kStrengthenStone = 70200001;
				MailListHolder holder = OpenMailbox(scene).mail_list_holder;
				var ticket = Gift(1, kGachaTicket, 1);
				var read_stone = Gift(2, kStrengthenStone, 3);
				// Marked read, so with the ticket kind excluded, nothing is left for open-all; the
				// unread stone below is counted.
				read_stone.invalid = 1;

				holder.SetMailListSource(new List<GiftData> { ticket, read_stone });
				Assert.True(holder.any_unread_gift);
				Assert.False(holder.any_items_in_lump);

				holder.SetMailListSource(new List<GiftData> { ticket, Gift(3, kStrengthenStone, 3) });
				Assert.True(holder.any_items_in_lump);
			}
		}

		[Fact]
		public void OpeningAllOfAnEmptyBoxOpensTheEmptyResult()
		{
			using (var scene = new ShopGachaScene())
			{
				MailListHolder holder = OpenMailbox(scene).mail_list_holder;
				holder.SetMailListSource(new List<GiftData>());
				var flow = Session.SceneObject<OpenLumpFlow>("OpenLumpFlow");
				flow.transform.SetParent(holder.transform, false);
				EngineLoop.RunFrame();

				flow.SendMessage("OnSpawned");
				// Even with no presents, the result popup opens.
				Assert.Contains(Object.FindObjectsOfType<OpenLumpPopup>(), popup => popup.is_open);
			}
		}

		[Fact]
		public void DeletingTheReadMailHoldsTheBackKeyUntilTheServerHasAnswered()
		{
			using (var scene = new ShopGachaScene())
			{
				OpenMailbox(scene);
				AndroidBackKey back_key = scene.game_system_.button_system.back_key;
				var delete = Session.SceneObject<DeleteLumpRequestor>("DeleteLumpRequestor");
				var states = ShopGachaScene.States(delete);

				delete.SendMessage("OnSpawned");
				// The back key stays off while the deletion is in flight; the state name handed on
				// afterwards marks the answer.
				Assert.False(back_key.enabled);
				Session.Wait(() => states.Count > 0);
				Assert.Equal(new[] { "DeleteLumpRequestor" }, states);
				Assert.True(back_key.enabled);
			}
		}
	}
}
