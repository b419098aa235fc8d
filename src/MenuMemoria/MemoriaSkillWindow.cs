/*
 * Shows the refine rank and skill list of the equipment in equip_param_, and the cost of raising
 * the rank by one. SetStatus fills the rank labels and skill slots and records is_rack_max_.
 * SetNeedMaterial reads that flag and records is_cost_ok_, so it follows SetStatus. Execution
 * needs a rank below GetRackMax and at least one kMagicStone held. Skill slot labels come in
 * threes from label[3], one triple per skill icon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaSkillWindow : MemoriaWindowBase
	{
		/// <summary>
		/// Item id of the material whose held count is checked.
		/// </summary>
		public const int kMagicStone = 70400001;

		[SerializeField]
		[Header("Skill")]
		private Transform icon_prefab_;

		[SerializeField]
		private List<Transform> skill_icon_parent_list_;
		/// <summary>
		/// Built in Init with one icon per skill_icon_parent_list_ entry; that count sets how many
		/// skill slots are shown and cleared.
		/// </summary>
		private List<MenuCommonIcon> skill_icon_list_;

		[SerializeField]
		private List<Transform> icon_parent_list_;
		private List<MenuCommonIcon> icon_list_;

		private bool is_rack_max_;
		private bool is_cost_ok_;


		/******************************************
		 * public method
		******************************************/
		public override void Init(MemoriaMain main)
		{
			base.Init(main);
			// Both icon builders spawn through main_, so they run after base.Init.
			InitSkillIcon();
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
			label[1].text = equip_param_.rack.ToString();

			// At or above the rank cap, the next rank shows "---" and is_rack_max_ blocks
			// execution.
			if(equip_param_.rack >= GetRackMax())
			{
				label[2].text = "---";
				is_rack_max_ = true;
			}
			else
			{
				label[2].text = (equip_param_.rack + 1).ToString();
				is_rack_max_ = false;
			}

			// count is the display slot, while i stays the dictionary index used for the unlock
			// star and for skill_level.
			int count = 0;

			for(int i = 0 ; i < dictionary_equip_.skill_.Count ; i ++)
			{
				int skill_id = dictionary_equip_.skill_[i];

				// Entries equal to 80000000 are skipped and take no display slot, so later skills
				// move up. The entries left must not outnumber skill_icon_list_, or SetSkillIcon
				// indexes past the list.
				if(skill_id == 80000000)
				{
					continue;
				}

				//足りていないアイコンも表示する
				if(i < equip_param_.rare)
				{
					//スキル名
					label[3 + 3 * count].text = Seven.GetName(skill_id);
					//スキルLv
					label[4 + 3 * count].text = equip_param_.skill_level[i].ToString();
					//スキルLv上限
					label[5 + 3 * count].text = Seven.GetLevelMax(skill_id).ToString();
					//アイコンを表示する
					SetSkillIcon(count, skill_id);
				}
				else
				{
					//スキル名
					label[3 + 3 * count].text = "★" + (1 + i) + "で開放";
					//スキルLv
					label[4 + 3 * count].text = "-";
					//スキルLv上限
					label[5 + 3 * count].text = "-";
					//アイコンを表示する
					SetSkillIcon(count, 0);
				}
				// Example: for skill_ [A, 80000000, B] at rare 2, A fills slot 0 as unlocked and
				// the second entry is skipped. B fills slot 1 as "★3で開放", because i = 2 is not
				// below rare.
				count ++;
			}

			// Slots left after the last skill are blanked.
			for(int i = count ; i < skill_icon_list_.Count ; i ++)
			{
				//スキル名
				label[3 + 3 * i].text = "---";
				//Lv
				label[4 + 3 * i].text = "-";
				//Lv上限
				label[5 + 3 * i ].text = "-";
				//アイコンを表示する
				SetSkillIcon(i, 0);
			}
		}

		protected override void ClearStatus(List<UILabel> label)
		{
			base.ClearStatus(label);
			// Blanks every skill slot triple and icon after the base clearing.
			for(int i = 0 ; i < skill_icon_list_.Count ; i ++)
			{
				//スキル名
				label[3 + 3 * i].text = "---";
				//Lv
				label[4 + 3 * i].text = "-";
				//Lv上限
				label[5 + 3 * i].text = "-";
				//アイコンを表示する
				SetSkillIcon(i, 0);
			}
		}

		/// <summary>
		/// 必要素材の表示
		/// </summary>
		protected override void SetNeedMaterial(List<UILabel> label)
		{
			if(is_rack_max_)
			{
				ClearNeedMaterial(label);
				return;
			}

			//必要枚数
			label[0].text = "3";
			//ランクUP数
			label[1].text = "精錬度３ＵＰ";
			//コスト
			label[2].text = "メモリア-1";

			int item_id = kMagicStone;
			int user_num = main_.GetUserItemNum(item_id);
			// The stone cost is fixed at one per rank-up, and only icon slot 1 is given the
			// material icon here.
			int cost_num = 1;

			is_cost_ok_ = true;
			//素材所持数
			label[3].text = user_num.ToString();

			// One stone held is enough; none marks the count red and clears is_cost_ok_.
			if(((user_num - cost_num) >= 0))
			{
				label[3].color = Color.white;
			}
			else
			{
				is_cost_ok_ = false;
				label[3].color = Color.red;
			}
			//素材アイコン
			SetItemIcon(1, item_id);
		}


		/// <summary>
		/// 実行ボタンを押せる状態かどうか
		/// </summary>
		protected override bool IsCanExe(int index)
		{
			if(is_rack_max_)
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
			skill_icon_list_ = new List<MenuCommonIcon>(skill_icon_parent_list_.Count);
			skill_icon_list_.Clear();
			foreach(Transform parent in skill_icon_parent_list_)
			{
				Transform icon   = main_.Spawn("Memoria",icon_prefab_, parent);
				// Skill icons are scaled to 40%.
				icon.localScale  = Vector3.one * 0.4f;
				skill_icon_list_.Add(icon.GetComponent<MenuCommonIcon>());
			}
		}

		/// <summary>
		/// スキルアイコンを表示する
		/// </summary>
		private void SetSkillIcon(int index, int skill_id)
		{
			MenuCommonIcon icon = skill_icon_list_[index];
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
				// Material icons are scaled to 70%.
				icon.localScale  = Vector3.one * 0.7f;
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
