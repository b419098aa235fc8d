using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 絆ゲージ (チェインポイント)
/// Each action of a side adds a chain point to its gauge (BattleDataSystem.kizuna_gauge); a full
/// gauge (Kizuna_Gauge_Coefficient points) lets the side start a kizuna drive, during which the
/// side is in fever.
/// </summary>
public class KizunaGaugeController : BattleUIBase
{
	[SerializeField]
	public GameObject					body;					//!< ゲージの表示
	[SerializeField]
	KizunaDriveButton					drive_button_;			//!< 絆ドライブボタン
	[SerializeField]
	KizunaDriveButtonReserve			reserve_button_;		//!< オート時の予約ボタン

	public KizunaDriveButtonReserve.OnPush	onpush_;			//!< 絆ドライブを押した時
	public bool							add_kizuna_wait	= false;	//!< ゲージの加算待ち

	/// <summary> このゲージの陣営 </summary>
	protected virtual KizunaGaugeTarget gauge_target
	{
		get { return KizunaGaugeTarget.kPLAYER; }
	}

	BattleDataSystem.KizunaGaugeParam Gauge( KizunaGaugeTarget target )
	{
		return GameSystem.instance.data_system.battle_data_system.kizuna_gauge[ (int)target ];
	}

	/// <summary> 満タンのポイント </summary>
	int gauge_max
	{
		get { return GameSystem.instance.data_system.battle_data_system.Kizuna_Gauge_Coefficient; }
	}

	public bool GetFeverFlag( KizunaGaugeTarget target )
	{
		return Gauge( target ).fever_flag;
	}

	public void SetFeverFlag( KizunaGaugeTarget target, bool flag )
	{
		Gauge( target ).fever_flag = flag;
		if( !flag )
		{
			Gauge( target ).fever_turn_count = 0;
		}
	}

	public int GetKizunaGaugeNum()
	{
		return Gauge( gauge_target ).kizuna_gauge_num;
	}

	/// <summary> ポイントの増減 (between 0 and full) </summary>
	public void AddChainPoint( KizunaGaugeTarget target, int add )
	{
		BattleDataSystem.KizunaGaugeParam gauge = Gauge( target );
		gauge.kizuna_gauge_num = Mathf.Clamp( gauge.kizuna_gauge_num + add, 0, Mathf.Max( 0, gauge_max ) );
		UpdateButton();
	}

	/// <summary> 行動したキャラの陣営に1ポイント </summary>
	public void SetChainPoint()
	{
		CharacterControl action_chara = ui_control.battle_main.battle_state.action_chara_;
		AddChainPoint( action_chara.CheckPlayer() ? KizunaGaugeTarget.kPLAYER : KizunaGaugeTarget.kENEMY, 1 );
	}

	public void ResetChainPoint()
	{
		Gauge( gauge_target ).kizuna_gauge_num = 0;
		UpdateButton();
	}

	/// <summary> 絆ドライブできるか (a full gauge, not in fever) </summary>
	public bool KizunaDriveEnable()
	{
		return KizunaDriveEnableBefore() && !GetFeverFlag( gauge_target );
	}

	/// <summary> ゲージが満タンか </summary>
	public bool KizunaDriveEnableBefore()
	{
		return gauge_max > 0 && GetKizunaGaugeNum() >= gauge_max;
	}

	/// <summary> オートで絆ドライブが予約されているか </summary>
	public bool KizunaDriveReserved
	{
		get { return reserve_button_ != null && reserve_button_.pushed_; }
	}

	public void KizunaGaugeClose()
	{
		if( drive_button_ != null )
		{
			drive_button_.KizunaGaugeEnable( false );
		}
	}

	/// <summary> バトル開始時の表示 </summary>
	public void VariableInitHeatup()
	{
		add_kizuna_wait = false;
		if( reserve_button_ != null )
		{
			reserve_button_.ui_control = ui_control;
			reserve_button_.onpush_ = () => { if( onpush_ != null ) onpush_(); };
		}
		UpdateButton();
	}

	public void SetAllHeatUpEffect( List<CharacterControl> list, bool flag )
	{
		ui_control.battle_main.battle_state.SetAllHeatUpEffect( list, flag );
	}

	void UpdateButton()
	{
		if( drive_button_ != null )
		{
			drive_button_.KizunaGaugeEnable( KizunaDriveEnable() );
		}
	}
}
