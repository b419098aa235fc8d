/*
 * A name plate that fills in the equipment name, star rarity and character name from a
 * UserEquipParam and resizes its background sprite.
 */
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaNameWindow : MonoBehaviour
	{
		[SerializeField]
		private UISprite window_;

		[SerializeField]
		private UILabel memoria_name_;

		[SerializeField]
		private UILabel rare_;

		[SerializeField]
		private UILabel chara_name_;

		/******************************************
		 * public method
		******************************************/
		public void SetName(UserEquipParam param)
		{
			memoria_name_.text = Seven.GetName(param.id);
			// Rare 3 shows "★3".
			rare_.text = "★" + param.rare.ToString();
			chara_name_.text = Seven.GetCharaFullName(param.id);
		}

		public void SetWindowSize(int x, int y)
		{
			// Sets the background sprite's size directly from the given values.
			window_.width = x;
			window_.height = y;
		}
	}
}
