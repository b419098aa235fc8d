/*
 * Shows a finished evolution as before and after. equip_param_ already holds the new rarity, so
 * the previous values are derived by taking one off rare.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaEvolutionResultWindow : MemoriaWindowBase
	{
		[SerializeField]
		[Header("EvolutionResult")]
		private NGUISpriteNumber old_rare_;

		[SerializeField]
		private NGUISpriteNumber new_rare_;


		/******************************************
		 * private method
		******************************************/
		/// <summary>
		/// ステータスの表示
		/// </summary>
		protected override void SetStatus(List<UILabel> label)
		{
			old_rare_.Number = equip_param_.rare - 1;
			new_rare_.Number = equip_param_.rare;

			label[0].text = Seven.GetName(equip_param_.id);

			label[1].text = "武器スキル";
			label[2].text = "ガーディアンフォース";
			label[3].text = "防御力を３ターンの間、１０％アップ";
			label[4].text = "3";

			// Rare is lowered only long enough to read the previous level cap, then restored on
			// the next step; rare 4 shows the caps for 3 and 4.
			equip_param_.rare -= 1;
			label[5].text = equip_param_.GetLevelMax().ToString();

			equip_param_.rare += 1;
			label[6].text = equip_param_.GetLevelMax().ToString();
		}
	}
}
