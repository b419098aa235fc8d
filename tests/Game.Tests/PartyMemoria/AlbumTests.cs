using System.Linq;
using Common.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests.PartyMemoria
{
	public class AlbumTests
	{
		static string Title(AlbumPlate plate)
		{
			return Session.Field<LocalizeUILabel>(plate, "title_localize_label").Key;
		}

		// The album (Menu_Album), whose scene holds its menu main: its state script starts and makes the name board. The
		// story tab lists every still, a locked one untitled and untouchable; another tab lists only the stills found; a
		// found still's plate picks it for replay.
		[Fact]
		public void TheAlbumListsStillsByTabAndPicksAFoundOneForReplay()
		{
			using (var session = new Session())
			{
				Session.Texts("party_memoria", "album_sheet", "album_open", "story");
				Scenes.MenuData();
				var main = Scenes.Load<AlbumMain>("Menu_Album");
				Session.Wait(() => GameObject.Find("NameBoard") != null);
				// the stills as the album's list call takes them from the server: a found one names its picture
				main.still_data_.Add(new StillData { still_id_ = 11, still_type_ = (int)StillCategory.NORMAL, still_fig_ = "3", select_id_ = 0 });
				main.still_data_.Add(new StillData { still_id_ = 12, still_type_ = (int)StillCategory.NORMAL, still_fig_ = "0", select_id_ = 1 });
				main.still_data_.Add(new StillData { still_id_ = 21, still_type_ = (int)StillCategory.ARCHIVE, still_fig_ = "0", select_id_ = 2 });
				main.still_data_.Add(new StillData { still_id_ = 22, still_type_ = (int)StillCategory.ARCHIVE, still_fig_ = "5", select_id_ = 3 });
				// the album's prefabs as the menu makes them: plates that take taps on their own collider, in a scrolled
				// list; tabs that are buttons on their own collider
				var plates = Session.SceneObject<AlbumPlateManager>("AlbumManager");
				var plate = EngineLoop.MakeComponent<AlbumPlate>(Session.Field<Transform>(plates, "spawn_obj_").gameObject);
				Session.SetField(plate, "collider_", plate.gameObject.AddComponent<BoxCollider>());
				plate.gameObject.AddComponent<UIButtonMessage>().functionName = "PushThumbnail";
				var view = new GameObject("ScrollView");
				EngineLoop.MakeComponent<UIPanel>(view);
				EngineLoop.MakeComponent<UIScrollView>(view);
				var plate_root = new GameObject("PlateRoot");
				plate_root.transform.SetParent(view.transform, false);
				Session.SetField(plates, "plate_root_", EngineLoop.MakeComponent<EndlessScroll>(plate_root));
				var tabs = new GameObject("AlbumTabManager");
				tabs.SetActive(false);
				var tab_manager = EngineLoop.MakeComponent<AlbumTabManager>(tabs);
				Session.SetField(tab_manager, "plate_manager_", plates);
				var tab = EngineLoop.MakeComponent<AlbumTabEvent>(Session.Field<Transform>(tab_manager, "spawn_prefab_").gameObject);
				tab.box_collider_ = tab.gameObject.AddComponent<BoxCollider>();
				tab.functionName_ = "PushTabButton";
				tab.target_ = tab.gameObject;
				EngineLoop.RunFrame();

				// spawned by the menu's pool, which tells the object so (OnSpawned; the pool stand-in doesn't yet)
				Transform spawned = GameSystem.instance.pool_system.Spawn("Menu", tabs.transform, Vector3.zero, Quaternion.identity, null);
				var tab_buttons = Session.Field<System.Collections.Generic.List<AlbumTabEvent>>(spawned.GetComponent<AlbumTabManager>(), "tab_list_");
				if (tab_buttons.Count == 0) spawned.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
				ButtonSystem buttons = GameSystem.instance.button_system;
				Assert.True(EngineLoop.RunUntil(() => buttons.isButtonState(ButtonState.Normal) && plate_root.transform.childCount == 2, 300));
				AlbumPlate[] shown = plate_root.GetComponentsInChildren<AlbumPlate>();
				Assert.Equal(new[] { "album_still_title_11", "album_still_title_not_open" }, shown.Select(Title));
				UICamera.Click(shown[1].gameObject);
				Assert.NotEqual(ButtonState.Off, buttons.state);

				UICamera.Click(tab_buttons[(int)StillCategory.ARCHIVE - 1].gameObject);
				Assert.Equal(new[] { 22 }, plates.still_data_list_.Select(still => still.still_id_));
				EngineLoop.RunFrame();
				UICamera.Click(tab_buttons[(int)StillCategory.NORMAL - 1].gameObject);
				Assert.Equal(new[] { 11, 12 }, plates.still_data_list_.Select(still => still.still_id_));
				EngineLoop.RunFrames(2);

				UICamera.Click(plate_root.GetComponentsInChildren<AlbumPlate>().Single(p => Title(p) == "album_still_title_11").gameObject);
				Assert.Equal(11, main.still_id_);
				Assert.Equal(0, main.select_id_);
				Assert.Equal(ButtonState.Off, buttons.state);
			}
		}
	}
}
