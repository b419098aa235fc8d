/*
 * Shows the emblem (first symbol) attached to the equipment in equip_param_ and the coin cost of
 * raising its level. SetStatus fills the description labels and records is_level_max_.
 * SetNeedMaterial reads that flag, so its result is only right after SetStatus has run for the
 * same equipment, and it records is_cost_ok_. IsCanExe combines both flags, and OnExePush either
 * beeps or sets main_.is_exe_push, leaving the upgrade itself to main_.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaEmblemWindow : MemoriaWindowBase
	{
		/// <summary>
		/// Item id whose held count pays the coin cost read from GetSymbolCost.
		/// </summary>
		public const int kCoin = 71100001;

		[Header("Emblem")]

		[SerializeField]
		private Transform icon_prefab_;

		[SerializeField]
		private Transform skill_icon_parent_;
		/// <summary>
		/// A single icon, created once in Init and reused; SetSkillIcon(0) is how it is blanked.
		/// </summary>
		private MenuCommonIcon skill_icon_;

		/// <summary>
		/// Written by SetStatus and read by SetNeedMaterial and IsCanExe.
		/// </summary>
		private bool is_level_max_;
		private bool is_cost_ok_;

		/******************************************
		 * public method
		******************************************/
		public override void Init(MemoriaMain main)
		{
			base.Init(main);
			// InitSkillIcon spawns through main_, so it runs after base.Init(main).
			InitSkillIcon();
		}

		/******************************************
		 * private method
		******************************************/
		/// <summary>
		/// ステータスの表示
		/// </summary>
		protected override void SetStatus(List<UILabel> label)
		{
			is_level_max_ = false;
			if(!IsSymbolEquip())
			{
				ClearStatus(label);
				return;
			}

			//強化最大値計算
			int symbol_level = Seven.GetLevelMax(equip_param_.symbol[0].master_id);
			// Only symbol[0] is considered, and any level at or above the cap counts as maxed.
			is_level_max_ = (equip_param_.symbol[0].level >= symbol_level);

			DictionaryDataSystem data = GameSystem.instance.data_system.dictionary_data_system;

			//紋章用辞書の取得
			DictionarySymbol symbol = data.GetSymbolDictionary(equip_param_.symbol[0].master_id);
			//紋章名
			label[1].text = symbol.GetSymbolName();
			//説明
			label[2].text = symbol.GetSymbolFlavorText();
			//スキルアイコン
			SetSkillIcon(equip_param_.symbol[0].master_id);
			//メイン能力名
			label[3].text = symbol.GetMainEffectName();
			//メイン能力値(現在)
			label[4].text = "+" + symbol.GetMainEffectValue(equip_param_.symbol[0].level, symbol_level);
			//メイン能力値(強化後)
			if(is_level_max_)
			{
				label[5].text = "---";
			}
			else
			{
				// Previews the next level, using the same cap that was passed for the current
				// value.
				label[5].text = "+" + symbol.GetMainEffectValue(equip_param_.symbol[0].level + 1, symbol_level);
			}

			TextManager text_manager = GameSystem.instance.text_manager;

			//サブ能力名＆能力値
			for(int i = 0 ; i < 3 ; i ++)
			{
				// The three fixed slots use labels 6 to 11: the name goes at 6+2i and the value at
				// 7+2i. The value is value times level, because multiplication binds before string
				// concatenation: value 2 at level 3 gives "+6" plus the AddPercentText suffix.
				// Slots with no unlocked effect show dashes.
				if(i < equip_param_.symbol[0].sub_effect.Count)
				{
					//能力が開放されている場合
					WebClient.Struct.SymbolEffect sub_effect = equip_param_.symbol[0].sub_effect[i];
					//能力名
					label[6 + 2 * i].text = text_manager.GetTextData(symbol.GetParamKey(sub_effect.param_type)).text;
					//能力値
					label[7 + 2 * i].text = "+" + sub_effect.value * sub_effect.level + symbol.AddPercentText(sub_effect.param_type);
				}
				else
				{
					label[6 + 2 * i].text = "---";
					label[7 + 2 * i].text = "----";
				}
			}

			//次の開放ランク
			if(is_level_max_)
			{
				label[12].text = "---";
			}
			else
			{
				// Counts the levels left to the next multiple of five. Level 7 gives 5 - 2, shown
				// as "Lv.3", and level 10 gives "Lv.5", so 0 is never shown.
				label[12].text = "Lv." + (5 - equip_param_.symbol[0].level % 5).ToString();
			}
		}

		protected override void ClearStatus(List<UILabel> label)
		{
			base.ClearStatus(label);
			// After the base clearing, also blanks the icon this window owns.
			SetSkillIcon(0);
		}

		/// <summary>
		/// 必要素材の表示
		/// </summary>
		protected override void SetNeedMaterial(List<UILabel> label)
		{
			is_cost_ok_ = false;
			// With no emblem, or an emblem at its level cap, is_cost_ok_ stays false, so IsCanExe
			// refuses.
			if(!IsSymbolEquip() || is_level_max_)
			{
				ClearNeedMaterial(label);
				return;
			}

			is_cost_ok_ = true;

			DictionarySymbolCost symbol_cost = GetSymbolCost();

			int need_num = kCoin;
			int user_num = main_.GetUserItemNum(need_num);
			int cost_num = symbol_cost.symbol_cost.coin;
			// "#,0" groups thousands, so 12345 shows as "12,345".
			label[0].text = user_num.ToString("#,0");

			// Holding exactly the cost counts as enough; a shortage turns the held count red and
			// blocks execution.
			if(((user_num - cost_num) >= 0))
			{
				label[0].color = Color.black;
			}
			else
			{
				is_cost_ok_ = false;
				label[0].color = Color.red;
			}

			label[1].text = cost_num.ToString("#,0");
			label[1].color = Color.black;

			// Hands the planned spend to main_: one upgrade, and the count left afterwards.
			main_.emblem_cnt = 1;
			main_.emblem_item_num = user_num - cost_num;
		}
		protected override void ClearNeedMaterial(List<UILabel> label)
		{
			foreach(UILabel l in label)
			{
				// Null entries in the label list are skipped.
				if(l == null)
				{
					continue;
				}

				l.text = "---";
				l.color = Color.black;
			}
		}

		/// <summary>
		/// 実行ボタンを押せる状態かどうか
		/// </summary>
		protected override bool IsCanExe(int index)
		{
			if(is_level_max_)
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
			// Spawns the icon prefab under skill_icon_parent_ and scales it to 60%.
			Transform parent   = main_.Spawn("Memoria",icon_prefab_, skill_icon_parent_);
			parent.localScale  = Vector3.one * 0.6f;
			skill_icon_        = parent.GetComponent<MenuCommonIcon>();
		}
		/// <summary>
		/// スキルアイコンを表示する
		/// </summary>
		private void SetSkillIcon(int item_id)
		{
			skill_icon_.SetIcon(item_id, false);
		}
	}
}
