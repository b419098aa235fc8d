using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 行動順 (タイムライン)
/// Every living character waits on the time line; the one with the least wait acts next. Acting
/// sets a new wait from the skill's wait time and the character's speed, and the time passed
/// goes into the result (total_wait_time).
/// </summary>
public class TimeLineController
{
	/// <summary>
	/// キャラクターの速さ (CharacterControl.SPEED)
	/// </summary>
	public class CharacterSpeedControl
	{
		public CharacterControl instance_;	//!< キャラクター
		public int SPEED = 0;				//!< 速さ
	}

	/// <summary>
	/// The wait of a skill whose wait time is this, at speed 100, is this; the first turn of a
	/// battle waits as for this skill wait.
	/// </summary>
	const int kBASE_SPEED		= 100;	//!< 基準の速さ
	const int kSTART_WAIT_TIME	= 100;	//!< 開始時の待ち時間

	public BattleStateManager					battle_state_manager;										//!< バトル
	public List<OrderControl>					order_control_list	= new List<OrderControl>();			//!< 行動順 (先頭が次に行動)
	public BackupSystem.BACKUP_SYSTEM_LOAD		backup_load_flags	= BackupSystem.BACKUP_SYSTEM_LOAD.kNONE_LOAD;	//!< 復帰の種類
	public int									chain_count_		= 0;	//!< 味方が続けて行動した数
	public int									enemy_chain_count_	= 0;	//!< 敵が続けて行動した数

	/// <summary>
	/// The wait after using a skill: the skill's wait scaled by speed, shortened by the
	/// character's wait-down ability (in percent); never below 1.
	/// </summary>
	public int GetSkillWaitTime( CharacterControl chara, int skill_wait_time )
	{
		int speed = Mathf.Max( 1, chara.SPEED );
		int wait = skill_wait_time * kBASE_SPEED / speed;
		wait = wait * ( 100 - chara.CharaParam.ability_basic_param.wait_time_ ) / 100;
		return Mathf.Max( 1, wait );
	}

	/// <summary>
	/// Puts a character on the time line at the start of a battle. A player keeps the wait it
	/// had when the last battle of the quest ended (BattleDataSystem.backup_wait_time_parameter).
	/// </summary>
	public void InitOrder( CharacterControl ctrl )
	{
		OrderControl order = new OrderControl();
		order.character_control = ctrl;
		order.wait_time = GetSkillWaitTime( ctrl, kSTART_WAIT_TIME );
		if( ctrl.CheckPlayer() )
		{
			var backup = GameSystem.instance.data_system.battle_data_system.backup_wait_time_parameter.Find( item => item.character_number == ctrl.player_number );
			if( backup != null )
			{
				order.wait_time = backup.wait_time;
			}
		}
		ctrl.order_control = order;
		order_control_list.Add( order );
	}

	/// <summary> 開始時の並び替え </summary>
	public void InitStartOrder()
	{
		OrderListSort( order_control_list );
		ChainUpdate();
	}

	/// <summary>
	/// Time passes until the first character's turn: its wait is taken from everyone's.
	/// </summary>
	public void WaitTimeProgress()
	{
		if( order_control_list.Count == 0 )
		{
			return;
		}
		OrderListSort( order_control_list );
		int progress = order_control_list[0].wait_time;
		if( progress <= 0 )
		{
			return;
		}
		foreach( OrderControl order in order_control_list )
		{
			order.wait_time -= progress;
		}
		battle_state_manager.battle_main.battle_system_control.battle_result_controller.total_wait_time += progress;
	}

	/// <summary> 行動したキャラを時間順の位置に戻す (after those with the same wait) </summary>
	public void AddCharacter( OrderControl order )
	{
		order_control_list.Remove( order );
		int index = order_control_list.FindIndex( item => item.wait_time > order.wait_time );
		if( index < 0 )
		{
			order_control_list.Add( order );
		}
		else
		{
			order_control_list.Insert( index, order );
		}
		ChainUpdate();
	}

	/// <summary> 復活したキャラを時間順に戻す </summary>
	public void RevivalCharacter( OrderControl order )
	{
		order.wait_time = GetSkillWaitTime( order.character_control, kSTART_WAIT_TIME );
		AddCharacter( order );
	}

	/// <summary> 待ち時間順に並べる (the order of equal waits is kept) </summary>
	public void OrderListSort( List<OrderControl> list )
	{
		List<OrderControl> sorted = new List<OrderControl>( list );
		sorted.Sort( ( a, b ) =>
		{
			int value = a.wait_time - b.wait_time;
			return value != 0 ? value : list.IndexOf( a ) - list.IndexOf( b );
		});
		list.Clear();
		list.AddRange( sorted );
	}

	/// <summary>
	/// Counts, for each place on the time line, how many of the same side act just before it and
	/// just after it.
	/// </summary>
	public void ChainUpdate()
	{
		for( int i = 0; i < order_control_list.Count; ++i )
		{
			OrderControl order = order_control_list[i];
			bool player = order.character_control.CheckPlayer();
			order.front_chain_count = 0;
			for( int j = i - 1; j >= 0 && order_control_list[j].character_control.CheckPlayer() == player; --j )
			{
				order.front_chain_count++;
			}
			order.behind_chain_count = 0;
			for( int j = i + 1; j < order_control_list.Count && order_control_list[j].character_control.CheckPlayer() == player; ++j )
			{
				order.behind_chain_count++;
			}
		}
	}

	/// <summary> 同じ陣営が続けて行動した数を数える (the other side's count starts again) </summary>
	public void AddChainCount( CharacterControl chara )
	{
		if( chara.CheckPlayer() )
		{
			chain_count_++;
			enemy_chain_count_ = 0;
		}
		else
		{
			enemy_chain_count_++;
			chain_count_ = 0;
		}
	}

	/// <summary> 行動したキャラの待ち時間 (its selected skill's) </summary>
	public void SetSkillWaitTime()
	{
		CharacterControl chara = battle_state_manager.action_chara_;
		chara.order_control.wait_time = GetSkillWaitTime( chara, chara.SelectSkill.SkillWaitTime );
	}

	/// <summary> 行動できなかったキャラの待ち時間 (as for a normal attack) </summary>
	public void SetStunWaitTime( CharacterControl chara, ConditionKind condition )
	{
		chara.order_control.wait_time = GetSkillWaitTime( chara, chara.AttackParam.SkillWaitTime );
	}

	/// <summary> チャージ中の待ち時間 (as for a normal attack, until the charge ends) </summary>
	public void SetWaitTimeCharge()
	{
		CharacterControl chara = battle_state_manager.action_chara_;
		chara.order_control.wait_time = GetSkillWaitTime( chara, chara.AttackParam.SkillWaitTime );
	}

	/// <summary> チャージの開始 </summary>
	public void SetSkillChargeTime()
	{
		CharacterControl chara = battle_state_manager.action_chara_;
		chara.order_control.charge_turn = chara.SelectChargeSkill.SkillChargeTime;
	}

	/// <summary> チャージを一ターン進める </summary>
	public void DecrementSkillChargeTime()
	{
		CharacterControl chara = battle_state_manager.action_chara_;
		chara.order_control.charge_turn = Mathf.Max( 0, chara.order_control.charge_turn - 1 );
	}

	/// <summary> 待ち時間の増減 (condition power; never below 0) </summary>
	public void SetWaitTimeShift( CharacterControl chara, int shift )
	{
		chara.order_control.wait_time = Mathf.Max( 0, chara.order_control.wait_time + shift );
		if( order_control_list.Contains( chara.order_control ) )
		{
			AddCharacter( chara.order_control );
		}
	}

	/// <summary>
	/// パッシブ(友情)スキルの発動判定 after a character's action: it fires when as many of its
	/// side as the skill's range act right after it, by the skill's rate. The character and
	/// those that follow it become the chain.
	/// </summary>
	public bool StartPassiveSkill( CharacterControl action_chara )
	{
		if( action_chara == null || action_chara.CharaParam.is_dead || action_chara.PassiveAction == null )
		{
			return false;
		}
		bool player = action_chara.CheckPlayer();
		// The next actor has already left the list (BattleStateManager.PushActionOrder).
		List<CharacterControl> next = new List<CharacterControl>();
		next.Add( battle_state_manager.action_chara_ );
		next.AddRange( order_control_list.ConvertAll( order => order.character_control ) );
		List<CharacterControl> chain = new List<CharacterControl>();
		foreach( CharacterControl chara in next )
		{
			if( chara == null || chara.CheckPlayer() != player )
			{
				break;
			}
			chain.Add( chara );
		}
		if( chain.Count < action_chara.PassiveAction.RangePower || chain.Count == 0 )
		{
			return false;
		}
		if( BattleRandom.Range( 0, 100 ) >= action_chara.PassiveAction.Incidence )
		{
			return false;
		}
		battle_state_manager.passive_main_chara_ = action_chara;
		battle_state_manager.chain_action_list_.Clear();
		battle_state_manager.chain_action_list_.AddRange( chain );
		return true;
	}
}
