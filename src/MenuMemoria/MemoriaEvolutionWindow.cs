/*
 * Previews evolving the equipment in equip_param_ to the next rarity: the skill gained, the new
 * star count and level cap, and the items consumed. SetStatus sets is_rare_max_ and is_level_max_.
 * SetNeedMaterial reads is_rare_max_ and sets is_cost_ok_, so it follows SetStatus. Evolution is
 * allowed only when the rarity is below GetRareMax, the level has reached the current cap, and
 * every shown item is held in enough quantity. The next-rarity values come from briefly raising
 * equip_param_.rare and then restoring it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaEvolutionWindow : MemoriaWindowBase
	{
		[SerializeField]
		[Header("Evolution")]
		private Transform icon_prefab_;

		[SerializeField]
		private Transform skill_icon_parent_;
		private MenuCommonIcon skill_icon_;

		[SerializeField]
		private List<Transform> icon_parent_list_;
		/// <summary>
		/// Built in Init with one icon per icon_parent_list_ entry; index i pairs with label[i] in
		/// the material display.
		/// </summary>
		private List<MenuCommonIcon> icon_list_;


		private bool is_rare_max_;
		/// <summary>
		/// True when the level has reached the cap for the current rarity, which evolving requires.
		/// </summary>
		private bool is_level_max_;
		private bool is_cost_ok_;


		/******************************************
		 * public method
		******************************************/
		public override void Init(MemoriaMain main)
		{
			base.Init(main);
			InitSkillIcon();
			// Both icon builders spawn through main_, so they run after base.Init.
			InitItemIcon();
		}

		/******************************************
		 * private method
		******************************************/
		/// <summary>
		/// ステータスの表示
		/// </summary>
		protected override void SetStatus(List<UILabel> label)
		{
			BattleParam.EquipmentParam status = GetStatus();

			//レベル上限
			label[2].text = status.lv_.ToString();

			is_rare_max_ = equip_param_.rare >= status.rare_;
			is_level_max_ = equip_param_.level >= status.lv_;

			if(is_rare_max_)
			{
				//スキル名
				label[1].text = "---";
				//アイコン
				SetSkillIcon(0);
				//星
				label[3].text = "---";
				//Lv
				label[4].text = "---";
			}
			else
			{
				// Rare is raised so GetStatus reports the next rarity's level cap, and it is
				// restored below. After raising, index rare - 1 is the new star's skill: rare 2
				// becomes 3 and reads skill_[2].
				equip_param_.rare += 1;
				status = GetStatus();

				int skill_id = dictionary_equip_.skill_[equip_param_.rare - 1];
				//スキル名
				label[1].text = Seven.GetName(skill_id);
				//スキルアイコン
				SetSkillIcon(skill_id);
				//星
				label[3].text = "★" + equip_param_.rare.ToString();
				//Lv
				label[4].text = status.lv_.ToString();

				// Rare must be restored here, or later reads of equip_param_ would see the preview
				// rarity.
				equip_param_.rare -= 1;
			}
		}

		protected override BattleParam.EquipmentParam GetStatus()
		{
			BattleParam.EquipmentParam ret = new BattleParam.EquipmentParam();

			ret.name_ = Seven.GetName(equip_param_.id);
			// rare_ holds the rarity cap, not the current rarity, and is_rare_max_ compares
			// against it.
			ret.rare_ = GetRareMax();
			ret.lv_   = equip_param_.GetLevelMax();

			return ret;
		}

		protected override void ClearStatus(List<UILabel> label)
		{
			base.ClearStatus(label);
			SetSkillIcon(0);
		}

		/// <summary>
		/// 必要素材の表示
		/// </summary>
		protected override void SetNeedMaterial(List<UILabel> label)
		{
			if(is_rare_max_)
			{
				ClearNeedMaterial(label);
				return;
			}

			is_cost_ok_ = true;

			DictionaryEvolution cost = GetEvolutionCost();

			// Loops over icon slots, not cost items, so cost items beyond the slot count are
			// neither shown nor checked.
			for(int i = 0 ; i < icon_list_.Count ; i ++)
			{
				if(i < cost.cost_item_list.Count)
				{
					//所持数の表示
					int item_id = cost.cost_item_list[i].master_id;
					int user_num = main_.GetUserItemNum(item_id);
					int cost_num = cost.cost_item_list[i].num;
					label[i].text = user_num.ToString();

					// Holding exactly the needed number is enough; any shortage clears is_cost_ok_
					// and marks the count red.
					if((user_num - cost_num) >= 0 )
					{
						label[i].color = Color.black;
					}
					else
					{
						is_cost_ok_ = false;
						label[i].color = Color.red;
					}

					//アイコンを表示
					SetItemIcon(i, item_id);
				}
				else
				{
					// Unused slots show dashes and an empty icon.
					label[i].text = "---";
					label[i].color = Color.white;
					SetItemIcon(i, 0);
				}
			}
		}

		protected override void ClearNeedMaterial(List<UILabel> label)
		{
			for(int i = 0 ; i < icon_list_.Count ; i ++)
			{
				label[i].text = "---";
				label[i].color = Color.white;
				SetItemIcon(i, 0);
			}
		}

		/// <summary>
		/// 実行ボタンを押せる状態かどうか
		/// </summary>
		protected override bool IsCanExe(int index)
		{
			// The checks run in order: the rarity cap first, then whether the level cap is
			// reached, then the materials.
			if(is_rare_max_)
			{
				return false;
			}
			if(!is_level_max_)
			{
				return false;
			}
			if(!is_cost_ok_)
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
			}
			else
			{
				MemoriaSoundManager.PlaySeBeep();
			}
		}


		/// <summary>
		/// スキルアイコンを作る
		/// </summary>
		private void InitSkillIcon()
		{
			Transform parent   = main_.Spawn("Memoria",icon_prefab_, skill_icon_parent_);
			// The skill icon is scaled to 40% of the prefab size.
			parent.localScale  = Vector3.one * 0.4f;
			skill_icon_        = parent.GetComponent<MenuCommonIcon>();
		}

		/// <summary>
		/// スキルアイコンを表示する
		/// </summary>
		private void SetSkillIcon(int skill_id)
		{
			MenuCommonIcon icon = skill_icon_;
			icon.SetIcon(skill_id, false);
		}


		/// <summary>
		/// アイコンを作る
		/// </summary>
		private void InitItemIcon()
		{
			icon_list_ = new List<MenuCommonIcon>(icon_parent_list_.Count);
			icon_list_.Clear();
			foreach(Transform parent in icon_parent_list_)
			{
				Transform icon   = main_.Spawn("Memoria",icon_prefab_, parent);
				// Material icons are scaled to 80%.
				icon.localScale  = Vector3.one * 0.8f;
				icon_list_.Add(icon.GetComponent<MenuCommonIcon>());
			}
		}

		/// <summary>
		/// 必要素材のアイコンを表示する
		/// </summary>
		private void SetItemIcon(int index, int item_id)
		{
			MenuCommonIcon icon = icon_list_[index];
			icon.SetIcon(item_id, false);
		}
	}
}
