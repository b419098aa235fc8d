// The engine's part in making the screens: the fields that a scene points at a component of their holder's own object,
// and the atlases whose sprites the game's code looks up by name.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Boot
	{
		/// <summary>
		/// The fields of a scene object that hold a component of its own object: the object's class, and its field.
		/// </summary>
		static readonly string[,] own_object_table_ =
		{
			{ "ShopWindowManager",	"scale_animation_" },	// the shop window's scale-in, which scales the window itself
			{ "MenuMainBase",		"prefab_manager_" },	// a menu's prefab manager, the anchors that the tutorial's steps find on the menu
			{ "PresentSendPopup",	"_animation" },		// the present screen's popups open and close by their own animation, and its
			{ "PresentReturnPopup",	"_animation" },		// rank-up effect plays its own
			{ "PresentEffectController",	"animation_" },
			{ "Common.UI.EndlessScrollElementController",	"target_scroll_" },	// an endless list's controller spawns into the scroll beside it
		};

		/// <summary>
		/// The atlases of a scene's sprites, where the game's code looks a sprite of the atlas up by name: the sprite
		/// (Class.field), and the names of the atlas's sprites (blank art).
		/// </summary>
		static readonly string[,] atlas_table_ =
		{
			{ "ShopCheckWindow.gem_sprite_",	"shop_icon_jem_01 shop_icon_jem_02 shop_icon_jem_03 shop_icon_jem_04 shop_icon_jem_05 shop_icon_jem_06 shop_icon_jem_07" },	// ShopMain.GetGemIconName's
		};

		/// <summary>
		/// Points the fields of own_object_table_ at a component of their holder's own object, made there (in place of the
		/// field's blank placeholder, and wherever the scene pointed at that; not where it held another holder's own).
		/// </summary>
		static void SetOwnObjects(GameObject root)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < own_object_table_.GetLength(0); ++i)
				{
					if (behaviour == null || !GameType(own_object_table_[i, 0]).IsInstanceOfType(behaviour)) continue;
					FieldInfo field = FieldOf(behaviour, own_object_table_[i, 1]);
					Component own = behaviour.GetComponent(field.FieldType) ?? EngineLoop.MakeComponent(behaviour.gameObject, field.FieldType);
					var held = field.GetValue(behaviour) as Component;
					if (held != null && held.gameObject.name == field.Name)
					{
						Repoint(root, held, own);	// this field among them, so the placeholder is dropped here
						UnityEngine.Object.DestroyImmediate(held.gameObject);
					}
					JoinField(behaviour, own_object_table_[i, 1], own);
				}
		}

		/// <summary>
		/// Gives the sprites of atlas_table_ their atlas (on the sprite's own object), holding the table's sprites.
		/// </summary>
		static void SetAtlases(GameObject root)
		{
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
				for (int i = 0; i < atlas_table_.GetLength(0); ++i)
				{
					string[] path = atlas_table_[i, 0].Split('.');
					if (behaviour == null || !GameType(path[0]).IsInstanceOfType(behaviour)) continue;
					var sprite = FieldOf(behaviour, path[1]).GetValue(behaviour) as UISprite;
					if (sprite == null || sprite.atlas != null) continue;
					sprite.atlas = EngineLoop.MakeComponent<UIAtlas>(sprite.gameObject);
					sprite.atlas.spriteList = atlas_table_[i, 1].Split(' ').Select(name => new UISpriteData { name = name }).ToList();
				}
		}
	}
}
