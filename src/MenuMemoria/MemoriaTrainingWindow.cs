/*
 * Previews levelling the equipment in equip_param_ with kPowerupStone. Button 0 raises one level;
 * button 1 raises up to ten levels, stopping at the cap. GetCostNum sums the per-level costs and
 * also writes main_.training_cnt, so the count main_ sees depends on which GetCostNum call ran
 * last.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaTrainingWindow : MemoriaWindowBase
	{
		public const int kPowerupStone = 70200001;

		[Header("Training")]
		private bool is_level_max_;
		/// <summary>
		/// One flag per execute button index: 0 for the single level, 1 for the multi-level button.
		/// </summary>
		private bool[] is_cost_ok_ = new bool[2];


		/******************************************
		 * private method
		******************************************/
		/// <summary>
		/// ステータスの表示
		/// </summary>
		protected override void SetStatus(List<UILabel> label)
		{
			BattleParam.EquipmentParam status = GetStatus();

			//ランク
			label[3].text = equip_param_.rack.ToString();
			//現在Lv
			label[4].text = equip_param_.level.ToString();
			//HP
			label[5].text = status.max_hp_.ToString();
			//攻撃力
			label[6].text = status.attack_.ToString();
			//防御力
			label[7].text = status.defense_.ToString();

			int lv_max = status.lv_;

			// status.lv_ is the level cap from GetLevelMax, not the current level.
			is_level_max_ = (equip_param_.level >= lv_max);

			if(is_level_max_)
			{
				//強化後のＬｖ
				label[8].text = "---";
				//強化後のHP
				label[9].text = "---";
				//強化後の攻撃力
				label[10].text = "---";
				//強化後の防御力
				label[11].text = "---";
			}
			else
			{
				// The level is raised by one to read the next level's stats, then lowered again so
				// equip_param_ ends unchanged.
				equip_param_.level += 1;
				status = GetStatus();
				//強化後のＬｖ
				label[8].text = equip_param_.level.ToString();
				//強化後のHP
				label[9].text = status.max_hp_.ToString();
				//強化後の攻撃力
				label[10].text = status.attack_.ToString();
				//強化後の防御力
				label[11].text = status.defense_.ToString();
				equip_param_.level -= 1;
			}
		}

		protected override BattleParam.EquipmentParam GetStatus()
		{
			BattleParam.EquipmentParam ret = equip_param_.GetBaseParam();

			ret.name_ = Seven.GetName(equip_param_.id);
			ret.lv_   = equip_param_.GetLevelMax();

			return ret;
		}

		/// <summary>
		/// 必要素材の表示
		/// </summary>
		protected override void SetNeedMaterial(List<UILabel> label)
		{
			//所持素材
			int item_id = kPowerupStone;
			int user_num = main_.GetUserItemNum(item_id);
			// GetCostNum(1) sets main_.training_cnt to 1, or to 0 at the cap, and label[1] below
			// shows that value.
			int cost_num = GetCostNum(1);

			is_cost_ok_[0] = (user_num - cost_num >= 0);

			label[0].text = user_num.ToString("#,0");
			if(is_cost_ok_[0])
			{
				label[0].color = Color.white;
			}
			else
			{
				label[0].color = Color.red;
			}

			if(is_level_max_)
			{
				label[1].text = "---";
				label[2].text = "---";
				label[3].text = "---";
				label[4].text = "---";
			}
			else
			{
				//強化可能レベルで強化するときに必要な素材数
				label[1].text = "Lv." + main_.training_cnt + "強化";
				label[2].text = cost_num.ToString("#,0");

				// This call overwrites main_.training_cnt with the number of levels, up to ten,
				// left below the cap. That value stays in main_ for button 1, while OnExePush
				// resets it to 1 for button 0.
				cost_num = GetCostNum(10);
				is_cost_ok_[1] = (user_num - cost_num >= 0);

				//10Lv強化するときに必要な素材数
				label[3].text = "Lv." + main_.training_cnt + "強化";
				label[4].text = cost_num.ToString("#,0");
			}
		}


		/// <summary>
		/// 実行ボタンを押せる状態かどうか
		/// </summary>
		protected override bool IsCanExe(int index)
		{
			// The cap is checked first, so is_cost_ok_[1] is never consulted while it may be stale
			// at the cap.
			if(is_level_max_)
			{
				return false;
			}

			if(!is_cost_ok_[index])
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 実行ボタンを押した時の処理
		/// </summary>
		protected override void OnExePush(int index)
		{
			if(IsCanExe(index))
			{
				MemoriaSoundManager.PlaySeSelect();
				main_.is_exe_push = true;
				if(index == 0)
				{
					main_.training_cnt = 1;
				}
			}
			else
			{
				MemoriaSoundManager.PlaySeBeep();
			}
		}

		/// <summary>
		/// Sums GetPowerupCost(level).num for levels from level+1 up to the cap, stopping after
		/// count levels, and counts those levels into main_.training_cnt. At level 5 with cap 8,
		/// count 10 covers levels 6, 7 and 8, giving training_cnt 3; count 1 covers only level 6.
		/// At the cap it returns 0 and leaves training_cnt at 0.
		/// </summary>
		private int GetCostNum(int count)
		{
			int level_max  = equip_param_.GetLevelMax();
			int level_cnt = equip_param_.level + 1;

			int cost_data_cnt = 0;
			main_.training_cnt = 0;
			for( ; level_cnt <= level_max ; level_cnt ++)
			{
				DictionaryPowerup powerup_cost = GetPowerupCost(level_cnt);
				cost_data_cnt += powerup_cost.num;
				main_.training_cnt++;
				count --;

				if(count == 0)
				{
					break;
				}
			}
			return cost_data_cnt;
		}
	}
}
