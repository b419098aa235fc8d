/*
 * A detail view for one equipment. SetStatus adds the symbol stats, refine rank and kind to the
 * base labels, shows the lock and main toggles, and prepares a popup. OnLockPush and OnMainPush
 * change equip_param_ or call main_, then raise a flag on main_. OnMainPush uses popup_system_ and
 * popup_param_ as set by SetStatus, so SetStatus has to run first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
	public class MemoriaInformationWindow : MemoriaWindowBase
	{
		[SerializeField]
		[Header("Detail")]
		private UISprite lock_button_;

		[SerializeField]
		private UISprite lock_icon_;

		[SerializeField]
		private UILabel lock_text_;

		[SerializeField]
		private UISprite main_button_;

		[SerializeField]
		private UISprite main_icon_;

		[SerializeField]
		private UILabel main_text_;

		private PopupSystem popup_system_;
		private PopupParam popup_param_ = new PopupParam();

		/******************************************
		 * private method
		******************************************/
		protected override void SetStatus(List<UILabel> label)
		{
			base.SetStatus(label);

			BattleParam.EquipmentParam status = equip_param_.GetSymbolParam();

			label[7].text = status.max_hp_.ToString("#,0");
			label[8].text = status.attack_.ToString("#,0");
			label[9].text = status.defense_.ToString("#,0");

			label[10].text = equip_param_.rack.ToString();
			// Labels 10 and 11 show the rank as current and maximum.
			label[11].text = GetRackMax().ToString();

			//未装備時の警告ダイアログ
			string file_name = string.Empty;
			string window_name = "---";
			int kind = Seven.GetDictionaryKind(equip_param_.id);
			switch(kind)
			{
			case (int)Seven.DicKind.COSTUME:
				window_name = "コスチューム";
				file_name = "costume";
				break;
			case (int)Seven.DicKind.WEAPON:
				window_name = "武器";
				file_name = "weapon";
				break;
			}
			label[12].text = window_name;
			SetButton(equip_param_.is_lock, lock_button_, lock_icon_, lock_text_);
			SetButton(equip_param_.is_main, main_button_, main_icon_, main_text_);

			// Set up on every refresh so the popup text matches the current equipment kind; the OK
			// button only closes it.
			popup_system_ = GameSystem.instance.popup_system;

			popup_param_.popup_mode_ = PopupMode.Normal;
			popup_param_.header_text_key_ = "memoria_main_unset_title";
			popup_param_.popup_text_key_ = "memoria_main_unset_text_" + file_name;
			popup_param_.ok_call_back_ = () =>
			{
				popup_system_.Close();
			};
			popup_system_.param_ = popup_param_;
		}

		protected override BattleParam.EquipmentParam GetStatus()
		{
			BattleParam.EquipmentParam ret = equip_param_.GetBaseParam();

			ret.name_ = Seven.GetName(equip_param_.id);
			ret.rare_ = equip_param_.rare;
			ret.lv_   = equip_param_.level;

			return ret;
		}

		/// <summary>
		/// The on state uses the _on sprite, shows the icon and shifts the text 10 units right; the
		/// off state hides the icon and puts the text back at zero.
		/// </summary>
		private void SetButton(bool is_on,UISprite button, UISprite icon, UILabel text)
		{
			if(is_on)
			{
				button.spriteName = "common_button_02_on";
				icon.enabled = true;
				text.transform.localPosition = new Vector3(10f,0f,0f);
			}
			else
			{
				button.spriteName = "common_button_02";
				icon.enabled = false;
				text.transform.localPosition = Vector3.zero;
			}
		}

		public void OnLockPush()
		{
			Debug.Log("OnLockPush()");
			MemoriaSoundManager.PlaySeSelect();
			// The toggle is made on equip_param_ directly, and information_lock_ tells main_ to
			// act on it.
			equip_param_.is_lock = (!equip_param_.is_lock);
			main_.information_lock_ = true;
		}

		public void OnMainPush()
		{
			Debug.Log("OnMainPush()");
			// Only a non-main equipment can be made main; pressing on the current main opens the
			// warning popup instead.
			if(!equip_param_.is_main)
			{
				MemoriaSoundManager.PlaySeSelect();
				main_.ChangeMemoriaMain(equip_param_);
				main_.information_main_ = true;
			}
			else
			{
				popup_system_.OpenWindow();
			}
		}
	}
}
