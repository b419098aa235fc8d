/*
 * Sort popup that tracks one selected SortType, shows it by switching each button sprite between
 * the on and off names, and sorts equipment lists by that type through MenuMemoriaSort. Each Push
 * handler selects its type with a selection sound, or plays another sound when the type is already
 * selected. PushOk only closes the popup, so the choice stays in sort_type_ for later RunSort
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;
using Text = UnityEngine.UI.Text;

public class MenuSortPopup : PopupBase 
{
	/// <summary>選択時の画像の名前</summary>
	[SerializeField]
	private string on_sprite_name_ = string.Empty;
	
	/// <summary>選択を外した時の画像の名前</summary>
	[SerializeField]
	private string off_sprite_name_ = string.Empty;

	///	<summary>今選んでいるタイプ</summary>
	private SortType sort_type_ = SortType.Rare;
	/// <summary>
	/// Read by the owner after the popup closes to learn the chosen type.
	/// </summary>
	public SortType get_type_ { get { return sort_type_; } }

	///	<summary>ボタン画像群</summary>
	public List<UISprite> button_sprite_ = new List<UISprite>();

	///	<summary>ソート実行用</summary>
	private MenuMemoriaSort sort_ = new MenuMemoriaSort();
	
	/// <summary>ボタン画像の設定</summary>
	/// <param name="in_sort_type">初期値</param>
	public void SetButton(SortType in_sort_type)
	{
		// SortType values 1 through 8 map to button_sprite_[0] through [7], so the list must hold
		// at least eight sprites. A type outside 1–8 turns every button off and leaves sort_type_
		// unchanged.
		for(int i = 1; i < 9; i++)
		{
			if(i == (int)in_sort_type)
			{
				button_sprite_[i - 1].spriteName = on_sprite_name_;
				sort_type_ = in_sort_type;
			}
			else
			{
				button_sprite_[i - 1].spriteName = off_sprite_name_;
			}
		}
	}
	
	public void PushOk()
	{
		GameSystem.instance.sound_ctrl.PlaySE ("se_co_0001");
		Close ();
	}
	public void PushRare()
	{
		if(sort_type_ != SortType.Rare)
		{
			SetButton (SortType.Rare);
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004");
		}
		else
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0005");
		}
	}
	
	public void PushLv()
	{
		if(sort_type_ != SortType.Lv)
		{
			SetButton (SortType.Lv);
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004");
		}
		else
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0005");
		}
	}
	
	public void PushHP()
	{
		if(sort_type_ != SortType.HP)
		{
			SetButton (SortType.HP);
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004");
		}
		else
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0005");
		}
	}
	
	public void PushAtk()
	{
		if(sort_type_ != SortType.Atk)
		{
			SetButton (SortType.Atk);
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004");
		}
		else
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0005");
		}
	}
	
	public void PushDef()
	{
		if(sort_type_ != SortType.Def)
		{
			SetButton (SortType.Def);
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004");
		}
		else
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0005");
		}
	}
	
	public void PushSpd()
	{
		if(sort_type_ != SortType.Spd)
		{
			SetButton (SortType.Spd);
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004");
		}
		else
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0005");
		}
	}

	public void PushCriticalRate()
	{
		// Here the sound plays before SetButton, while the other handlers play it after. The
		// result is the same, because SetButton only changes sprites and the stored type.
		if(sort_type_ != SortType.CriticalRate)
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004");
			SetButton (SortType.CriticalRate);
		}
		else
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0005");
		}
	}

	public void PushCriticalPower()
	{
		if(sort_type_ != SortType.CriticalPower)
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004");
			SetButton (SortType.CriticalPower);
		}
		else
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0005");
		}
	}
	
	///	<summary>ソート実行</summary>
	public List<UserEquipParam> RunSort(List<UserEquipParam> in_list)
	{
		// Uses whichever type is selected at the time of the call.
		return sort_.RunSort(in_list, sort_type_);
	}
}
