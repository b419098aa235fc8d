/*
 * Shows the stats before and after a finished training. equip_param_.level already includes
 * main_.training_cnt levels. SetStatus therefore lowers the level by training_cnt to read the old
 * stats, then raises it back to read the new ones, leaving it as it found it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaTrainingResultWindow : MemoriaWindowBase
	{
		[SerializeField]
		[Header("TrainingResult")]
		private NGUISpriteNumber old_level_;

		[SerializeField]
		private NGUISpriteNumber new_level_;


		/******************************************
		 * private method
		******************************************/
		/// <summary>
		/// ステータスの表示
		/// </summary>
		protected override void SetStatus(List<UILabel> label)
		{
			//強化する前のステータスを表示する
			equip_param_.level -= main_.training_cnt;
			BattleParam.EquipmentParam status = GetStatus();

			label[0].text = status.name_;

			old_level_.Number = equip_param_.level;

			label[1].text = status.max_hp_.ToString("#,0");
			label[2].text = status.attack_.ToString("#,0");
			label[3].text = status.defense_.ToString("#,0");

			//強化した後のステータスを表示する
			equip_param_.level += main_.training_cnt;
			// With level 13 and training_cnt 3, the left side shows level 10 stats and the right
			// side shows level 13.
			status = GetStatus();

			new_level_.Number = equip_param_.level;

			label[4].text = status.max_hp_.ToString("#,0");
			label[5].text = status.attack_.ToString("#,0");
			label[6].text = status.defense_.ToString("#,0");
		}

		protected override BattleParam.EquipmentParam GetStatus()
		{
			BattleParam.EquipmentParam ret = equip_param_.GetBaseParam();

			ret.name_ = Seven.GetName(equip_param_.id);

			return ret;
		}
	}
}
