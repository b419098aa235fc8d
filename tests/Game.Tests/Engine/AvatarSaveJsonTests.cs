/*
 * Round-trips a saved outfit list through the engine's JsonUtility and reads a bare JSON text. It
 * checks that each field written comes back, and that fields the text lacks keep the values that
 * the types start with.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
	// The view mode's saved outfits are kept as JSON by the engine's JsonUtility.
	public class AvatarSaveJsonTests
	{
		[Fact]
		public void SavedOutfitsComeBackFromJson()
		{
			// The number given to the constructor comes back as character_id; hair_id is compared
			// with whatever the constructor set, not with a fixed number.
			var param = new AvatarParam(3);
			param.accessories_id_list.Add(77);
			var list = new AvatarSaveList { save_time_ = 1500000000, camera_zoom = 2 };
			list.save_data.Add(new AvatarSaveData { save_data = param, x = -4, motion = 9 });

			var back = JsonUtility.FromJson<AvatarSaveList>(JsonUtility.ToJson(list));

			Assert.Equal(1500000000, back.save_time_);
			Assert.Equal(2, back.camera_zoom);
			AvatarSaveData data = Assert.Single(back.save_data);
			Assert.Equal(-4, data.x);
			Assert.Equal(9, data.motion);
			Assert.Equal(3, data.save_data.character_id);
			Assert.Equal(param.hair_id, data.save_data.hair_id);
			Assert.Equal(new List<int> { 77 }, data.save_data.accessories_id_list);
		}

		[Fact]
		public void FieldsMissingFromOlderSavesKeepTheirDefaults()
		{
			// Only x is in the text, yet motion and emotion come back as 1 and the accessory list
			// as empty, so these values come from the types' own initialisers.
			var back = JsonUtility.FromJson<AvatarSaveList>("{\"save_data\":[{\"x\":5}]}");

			AvatarSaveData data = Assert.Single(back.save_data);
			Assert.Equal(5, data.x);
			Assert.Equal(1, data.motion);
			Assert.Equal(1, data.emotion);
			Assert.Empty(data.save_data.accessories_id_list);
		}
	}
}
