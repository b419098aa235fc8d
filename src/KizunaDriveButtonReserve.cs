/*
 * Reservation toggle for the kizuna drive during auto play. The reserved state is simply whether
 * reserved_obj_ is active. A push flips it only in auto play but always notifies onpush_, and
 * ChangeAuto clears it once auto play is off.
 */
using UnityEngine;
using Common.UI;

public class KizunaDriveButtonReserve : ButtonObj
{
	public delegate void OnPush();	
	public OnPush onpush_;
	public BattleUIControl ui_control;

	[SerializeField]
	GameObject reserved_obj_;
	
	public void ChangeAuto()
	{
		if( ui_control.battle_main.play_auto == false )
		{
			pushed_ = false;
		}
	}
	
	void Pushed()
	{
		//オートプレイの時に予約状態を変更出来るように.
		if( ui_control.battle_main.play_auto )
		{
			pushed_ = !pushed_;
			GameSystem.instance.sound_ctrl.PlaySE( "se_co_0011" );
		}

		if( onpush_ != null )
		{
			onpush_();
		}
	}

	public override void OnPress(bool isPressed)
	{
		//手動か拡大演出の時はタッチ操作を許可.
		if( ui_control.battle_main.play_auto || ( ui_control.kizuna_gauge_controller.onpush_ != null && ui_control.kizuna_gauge_controller.KizunaDriveEnable() ) )
		{
			base.OnPress( isPressed );
		}
		is_pressed_ = false;
	}
	
	public bool pushed_
	{
		get
		{
			return reserved_obj_.activeSelf;
		}
		set
		{
			if( value )
			{
				reserved_obj_.SetActive( true );
			}else
			{
				reserved_obj_.SetActive( false );
			}
		}
	}
}
