/*
 * Runs the chain-bonus roulette in battle. It draws a weighted result from a chain bonus package,
 * spins three items and plays a character animation, reveals the drawn item, and then applies its
 * reward. Start chooses the package id by wave type before CreateItem loads the package with that
 * id. SetLotteryCountList must fill lottery_list_count before any draw, because SetLotteryItem and
 * chain_bonus_check index it by bonus_id. RouletteStart draws first, ChainBonusUpdate plays the
 * reveal over frames and sets roulette_end and item_getm_end, and GetItem applies the drawn reward
 * to the result totals or to the players.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable] public class BattleChainBonusController : BattleUIBase
{
	// ルーレットの抽選条件
	public enum CHAIN_BONUS_CONDITION
	{
		/// <summary>
		/// NONE makes chain_bonus_check reject the entry at once; ALL passes with no check.
		/// </summary>
		NONE,
		ALL,
		HP_AVERAGE,
		ACTION_COUNT,
	}

	// ルーレットの上下の目的
	public enum CHAIN_BONUS_PURPOSE
	{
		/// <summary>
		/// In UpDownCheck, UP passes when the value is at or above conditions_power, DOWN when it
		/// is at or below, ALL always passes, and NONE never does.
		/// </summary>
		NONE,
		ALL,
		UP,
		DOWN,
	}
	
	// ルーレット内容のタイプ
	public enum CHAIN_BONUS_TYPE
	{
		/// <summary>
		/// Read from DictionaryChainBonus.type. GetItem grants one reward per type, and NONE falls
		/// to the default case and grants nothing. The int value is also passed to
		/// change_item_texture and to the roulette log.
		/// </summary>
		NONE,
		STRENGTH_STONE,
		FRIENDS_POINT,
		SPEEDRUN_POINT,
		HEALING,
		BUFF_POWER_UP,
		BUFF_DEFENSE_DOWN,
	}

	[SerializeField] public GameObject body;
	
	/// <summary>
	/// CreateItem places the three roulette items at y = item_pos + ii * -item_pos, which gives
	/// -150, 0 and 150.
	/// </summary>
	float item_pos = -150.0f;							// アイテムの座標
	[SerializeField] public int wait_time = 5;				// ルーレットの長さ
	[SerializeField] public BattleChainBonusItem chain_bonus_item_prefab = null;	// ルーレットアイテムのプレハブ
	[SerializeField] public GameObject character_animation_prefag = null;			// 華恋アニメーションのプレハブ
	[SerializeField] public Animator character_animator = null;
	/// <summary>
	/// Counts how often each bonus_id has been drawn. chain_bonus_check compares it with hit_limit,
	/// and SetLotteryItem increments the winner. Dictionary.Add in SetLotteryCountList throws if an
	/// id repeats.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, int> lottery_list_count = new  System.Collections.Generic.Dictionary<int, int>();		// ルーレット抽選結果
	/// <summary>
	/// Holds the entries eligible for the current draw; every SetLotteryItem call clears and
	/// rebuilds it.
	/// </summary>
	public List<ChainBonusParameter> chain_bonus_lottery_list = new List<ChainBonusParameter>();
	public ChainBonusParameter select_chain_bonus = new ChainBonusParameter();																// ルーレット抽選結果
	
	[SerializeField] private Transform chain_bouns_item_body = null;			// ルーレットアイテムの本体
	[SerializeField] private Transform character_body = null;					// 華恋の本体
	[SerializeField] private Transform get_item_body = null;
	
	// 抽選結果演出 ********************************************
	[SerializeField] private Transform ui_roulette_effect_prefab_ = null;
	GameObject ui_roulette_effect_ = null;
	ScaleAnimation ui_roulette_scale_anime_ = null;
	//*************************************

	[SerializeField] public bool roulette_end;												// ルーレット終わり
	[SerializeField] public bool item_getm_end;												// 報酬取得終わり
	
	[SerializeField] private MoveToAnchor move_get_item = null;								// 取得中のアイテムのトランスフォーム
	[SerializeField] private TransAnimation trans_anime = null;
	
	List<BattleChainBonusItem> battle_chain_bonus_item_list = new List<BattleChainBonusItem>();		// ルーレットアイテムのリスト
	
	public DictionaryChainBonusPackage dic_chain_bonus_package = null;									// ルーレットデータ
	BattleChainBonusItem get_chain_bonus_item = null;// 取得したルーレット内容
	
	public BattleStateManager manager_ = null;
	ViewController tap_ = null;															// タップの座標を取る

	/// <summary>
	/// Set by OnTap; when true, ChainBonusUpdate drops its one-second pause before the result
	/// animation.
	/// </summary>
	bool skip = false;
	public int chain_bonus_package_id = 0;
	// Use this for initialization
	protected override void Start()
	{
		move_get_item.ui_control_ = this.ui_control;

		// The package id must be chosen before CreateItem, which loads dic_chain_bonus_package
		// from it. Boss waves use the boss package and every other wave type uses the normal one.
		if (GameSystem.instance.data_system.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss)
		{
			chain_bonus_package_id = GameSystem.instance.data_system.data_param.chain_bonus_package_id_boss;
		}
		else
		{
			chain_bonus_package_id = GameSystem.instance.data_system.data_param.chain_bonus_package_id_normal;
		}

		if ( this.ui_control.EnabledChainBonus() == true )
		{
			this.body.SetActive(true);
		}
		else
		{
			this.body.SetActive(false);
		}
		
		CreateItem ();
		
		// ******************************************
		Transform effect = Object.Instantiate(ui_roulette_effect_prefab_);
		ui_roulette_effect_ = effect.gameObject;
		effect.SetParent(get_item_body, false);
		effect.localScale = Vector3.one;
		Utility.SetLayerAll(effect, LayerMask.NameToLayer ("UIMain"));
		ui_roulette_effect_.SetActive(false);
		// *******************************************


		base.Start ();
	}

	/// <summary>
	/// Stores the battle manager and takes its camera's view controller, whose OnTap event
	/// RouletteStart subscribes to, so this must run before RouletteStart.
	/// </summary>
	public void Init(BattleStateManager context)
	{
		manager_ = context;
		
		tap_ = context.maya_camera.view_ctrl;
	}
	

	// アイテムを作成
	void CreateItem()
	{
		// Three items make up the visible roulette, and RouletteStart and ChainBonusUpdate index
		// them directly as 0 to 2.
		for( int ii = 0; ii < 3; ii++)
		{
			BattleChainBonusItem item = Instantiate( chain_bonus_item_prefab, Vector3.zero, Quaternion.identity) as BattleChainBonusItem;
			item.gameObject.transform.SetParent( this.chain_bouns_item_body );

			item.gameObject.transform.localPosition = new Vector3( 0.0f, item_pos + (ii * (item_pos * -1)), 0.0f);
			item.gameObject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			
			item.Render( false);
			item.SetController ( this  );
			
			battle_chain_bonus_item_list.Add( item );
		}
		
		// A separate item shows the drawn result; its ScaleAnimation is the one reversed and
		// awaited at the end of ChainBonusUpdate.
		get_chain_bonus_item = Instantiate( chain_bonus_item_prefab, Vector3.zero, Quaternion.identity) as BattleChainBonusItem;
		get_chain_bonus_item.gameObject.transform.SetParent( this.get_item_body );
		
		ui_roulette_scale_anime_ = get_chain_bonus_item.GetComponent<ScaleAnimation>();
		
		get_chain_bonus_item.gameObject.transform.localPosition = Vector3.zero;
		get_chain_bonus_item.gameObject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		get_chain_bonus_item.Render( false);
		
		GameObject chara = Instantiate( character_animation_prefag, Vector3.zero, Quaternion.identity) as GameObject;
		chara.gameObject.transform.SetParent( this.character_body );
		chara.gameObject.transform.localPosition = Vector3.zero;
		chara.gameObject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		
		// With an id of 0 no package is loaded and dic_chain_bonus_package stays null.
		if ( chain_bonus_package_id != 0 )
			dic_chain_bonus_package = GameSystem.instance.data_system.dictionary_data_system.GetChainBonusPackageDictionary( chain_bonus_package_id );

		character_animator = chara.GetComponent<Animator>();
	}

	// ルーレットの抽選数をセット
	public void SetLotteryCountList ( BattleStateManager context )
	{
		// On a full or quest backup load, the saved draw counts are restored so hit limits keep
		// counting after the resume; otherwise every bonus in the package starts at 0.
		if ( GameSystem.instance.backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD ||
			GameSystem.instance.backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kQUEST_LOAD)
		{
			foreach ( var count in GameSystem.instance.backup_system.battle_backup_system_.backup_battle_param.backup_roulette_count_list_ )
			{
				lottery_list_count.Add( count.chain_bonus_id, count.chain_bonus_id_count );
			}
		}
		else
		{
			foreach ( var param in dic_chain_bonus_package.bonus_parameter )
			{
				lottery_list_count.Add( param.bonus_id , 0 );
			}
		}
	}
	
	// ルーレットスタート
	public void RouletteStart()
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_qu_00_000_58", false );		// 音
		
		GameSystem.instance.sound_ctrl.PlaySE( "se_qu_00_000_59", false );		// 音
		
		trans_anime.play();
		character_animator.Play( "lottery" ); 
		
		// Paired with the unsubscribe at the end of ChainBonusUpdate, so a tap can only skip while
		// a roulette runs.
		tap_.OnTap += OnTap;

		// The result is drawn before the items start spinning; the spin only plays it out, and the
		// reveal reads select_chain_bonus.
		SetLotteryItem();
		
		roulette_end = false;
		item_getm_end = false;
		
		skip = false;
			
		get_chain_bonus_item.Render( false );
		
		for( int ii = 0; ii < 3; ii++)
		{
			battle_chain_bonus_item_list[ii].Render( true );
			battle_chain_bonus_item_list[ii].RouletteStart();
		}

		UpdateSprite();
	}
	

	public void UpdateSprite()
	{
		StartCoroutine( ChainBonusUpdate());
	}
	/// <summary>
	/// Rotation position and bound for GetRotationItemNum; the position persists across calls and
	/// across roulettes.
	/// </summary>
	int rotation_tex_num = 1;
	int rotation_tex_max = 0;
	System.Collections.IEnumerator ChainBonusUpdate()
	{

		// ルーレット終わりが来るまでループ
		int bonus_type = 0;
		// When any one item reports roulette_end, the reveal runs once and sets roulette_end, so
		// the loop exits after the next frame. If roulette_end is set from outside first, the
		// reveal is skipped and bonus_type stays 0 for the log.
		while( roulette_end == false )
		{
			if ( battle_chain_bonus_item_list[0].roulette_end || 
				 battle_chain_bonus_item_list[1].roulette_end || 
				 battle_chain_bonus_item_list[2].roulette_end )
			{
				roulette_end = true;
				get_chain_bonus_item.Render( true );
				DictionaryChainBonus dic_chain_bonus =  GameSystem.instance.data_system.dictionary_data_system.GetChainBonusDictionary( select_chain_bonus.bonus_id );
				bonus_type = (int)dic_chain_bonus.type;
				get_chain_bonus_item.change_item_texture((int)dic_chain_bonus.type );

				for( int ii = 0; ii < 3; ii++)
				{
					battle_chain_bonus_item_list[ii].Render( false );
				}

				character_animator.Play( "result_end" );
				GameSystem.instance.sound_ctrl.PlaySE( "se_qu_00_000_60", false );		// 音
				
				if(skip == false)
				{
					// A tap removes only this pause; the later waits on the item move and on the
					// effect still run.
					yield return new WaitForSeconds(1.0f);
				}

				character_animator.Play( "result" );

				move_get_item.Play();
				
			}
			
		
			yield return null;
		}
		
		GameSystem.instance.sound_ctrl.PlaySE( "se_qu_00_000_51", false );		// 音

		manager_.battle_main.ui_control.battle_log_manager.SetRouletteDecisionLog( false , bonus_type);
		
		// The effect appears only after move_get_item stops and stays for 1.5 seconds. The result
		// item's scale animation is then reversed and awaited before the character goes back to
		// idle.
		while( move_get_item.is_move)
		{
			yield return null;
		}
		
		ui_roulette_effect_.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		ui_roulette_scale_anime_.reverse();
		ui_roulette_effect_.SetActive(false);
		
		while( ui_roulette_scale_anime_.isEnd() == false )
		{
			yield return null;
		}

		character_animator.Play( "idle" );
		
		
		get_chain_bonus_item.Render( false );
		// Signals that the sequence is over; the tap handler is detached only after this.
		item_getm_end = true;
		
		tap_.OnTap -= OnTap;
	}

	/// <summary>
	/// Rewinds the slide and the item move and resets the scale animation's end state, which the
	/// isEnd wait in the next ChainBonusUpdate reads.
	/// </summary>
	public void ItemReset()
	{
		trans_anime.reverse();
		move_get_item.Reset();
		ui_roulette_scale_anime_.resetEnd();
	}
	
	/// <summary>
	/// The tap position is ignored; any tap marks every roulette item and this controller to skip.
	/// </summary>
	void OnTap( Vector2 dummy )
	{
		for( int ii = 0; ii < battle_chain_bonus_item_list.Count; ii++)
		{
			battle_chain_bonus_item_list[ii].skip = true;
		}
		
		skip = true;
	}
	// ルーレットの抽選
	void SetLotteryItem()
	{
		// Entries that fail chain_bonus_check, because their hit limit is reached or a condition
		// is not met, are left out of this draw.
		chain_bonus_lottery_list.Clear();

		// 使用可能なリストを作成
		for ( int ii = 0; ii < dic_chain_bonus_package.bonus_parameter.Count; ii++)
		{
			if ( chain_bonus_check ( dic_chain_bonus_package.bonus_parameter[ii] ) )
			{
				chain_bonus_lottery_list.Add( dic_chain_bonus_package.bonus_parameter[ii] );
			}
		}

		// 抽選
		int have_priority = 0;
		for ( int ii = 0; ii < chain_bonus_lottery_list.Count; ii++)
		{
			have_priority += chain_bonus_lottery_list[ii].priority;
		}

		// Weighted draw over cumulative priorities. With priorities 10 and 30 the total is 40: a
		// draw of 10 selects the first entry because 10 <= 10, and a draw of 11 selects the
		// second. If no entry is eligible the total is 0, the loop never runs and
		// select_chain_bonus stays null.
		int draw = BattleRandom.Range( 0, have_priority);
		int all_priority = 0;
		select_chain_bonus = null;
		for ( int ii = 0; ii < chain_bonus_lottery_list.Count; ii++)
		{
			all_priority += chain_bonus_lottery_list[ii].priority;
			if ( draw <= all_priority )
			{
				select_chain_bonus = chain_bonus_lottery_list[ii];
				// The indexer throws if the id is missing, so SetLotteryCountList must already
				// have filled the dictionary with every package bonus id.
				lottery_list_count[ select_chain_bonus.bonus_id ] +=1;
				break;
			}
		}
	}
	
	// 条件と合っているかの判定
	// 合っていたら true
	// 合っていなかったら false
	bool chain_bonus_check( ChainBonusParameter bonus_parameter )
	{
		// 抽選数チェック
		if ( bonus_parameter.hit_limit == 0 )
		{}
		else if ( lottery_list_count[ bonus_parameter.bonus_id ] >= bonus_parameter.hit_limit )
		{
			// A hit_limit of 0 means no limit. Otherwise a bonus already drawn as often as its
			// limit is excluded; for example, limit 2 with count 2.
			return false;
		}

		// 条件のチェック
		for ( int ii = 0; ii < bonus_parameter.lottery.Count; ii++ )
		{
			// Every condition in the list must pass, and an empty list leaves the entry eligible.
			switch ( bonus_parameter.lottery[ii].conditions )
			{
			case CHAIN_BONUS_CONDITION.HP_AVERAGE:
				float total_hp_max    = manager_.CharacterTotalMaxHp( CharacterSimpleKind.kPlayer );
				float total_hp        = manager_.CharacterTotalHp( CharacterSimpleKind.kPlayer );
				// Player HP as a percentage of total max HP. For example, 300 of 1200 gives 25,
				// which fails UP with power 30 and passes DOWN with power 30.
				float total_rate = total_hp / total_hp_max * 100;
				
				if ( UpDownCheck(bonus_parameter.lottery[ii].use_purpose , bonus_parameter.lottery[ii].conditions_power , total_rate ) == false )
					return false;
				
				break;
			case CHAIN_BONUS_CONDITION.ACTION_COUNT:
				// Compared with the running count of player actions kept by the battle result
				// controller.
				int total_action = manager_.battle_main.battle_system_control.battle_result_controller.total_player_action_count;
				if ( UpDownCheck(bonus_parameter.lottery[ii].use_purpose , bonus_parameter.lottery[ii].conditions_power , total_action ) == false )
					return false;
				break;
			case CHAIN_BONUS_CONDITION.ALL:
				break;
			case CHAIN_BONUS_CONDITION.NONE:
				return false;
			default:
				break;
			}
		}
		
		return true;
	}

	// ルーレットの抽選条件が目的に合っているか
	public bool UpDownCheck(BattleChainBonusController.CHAIN_BONUS_PURPOSE use_puropose , int conditions_power , float num)
	{
		// Both bounds are inclusive, so a value equal to conditions_power passes both UP and DOWN;
		// NONE or any other purpose returns false.
		if ( use_puropose == BattleChainBonusController.CHAIN_BONUS_PURPOSE.UP )
		{
			if( num >= conditions_power )
				return true;
		}
		else if ( use_puropose == BattleChainBonusController.CHAIN_BONUS_PURPOSE.DOWN )
		{
			if( num <= conditions_power )
				return true;
		}
		else if ( use_puropose == BattleChainBonusController.CHAIN_BONUS_PURPOSE.ALL )
			return true;
		
		return false;
	}

	// ルーレットの報酬を取る
	public void GetItem()
	{
		// Applies the reward for select_chain_bonus, so it has to run after a draw has set that
		// field.
		DictionaryChainBonus dic_chain_bonus =  GameSystem.instance.data_system.dictionary_data_system.GetChainBonusDictionary( select_chain_bonus.bonus_id );
		BattleParam.BuffParameter parameter = new BattleParam.BuffParameter();

		switch ( dic_chain_bonus.type )
		{
		case CHAIN_BONUS_TYPE.STRENGTH_STONE:
			// Point rewards are only added to the per-battle totals, which BattleEndResultSet
			// later folds into the quest result.
			manager_.battle_main.battle_system_control.battle_result_controller.total_roulette_bonus_strength_stone += dic_chain_bonus.chain_bonus_power;
			break;
		case CHAIN_BONUS_TYPE.FRIENDS_POINT:
			manager_.battle_main.battle_system_control.battle_result_controller.total_roulette_bonus_friend_point += dic_chain_bonus.chain_bonus_power;
			break;
		case CHAIN_BONUS_TYPE.SPEEDRUN_POINT:
			manager_.battle_main.battle_system_control.battle_result_controller.total_roulette_bonus_speedrun_point += dic_chain_bonus.chain_bonus_power;
			break;
		case CHAIN_BONUS_TYPE.HEALING:
			// Builds a kMAX_HP-based skill parameter with the bonus power as its correction and
			// computes each player's recovery with no source character. Players under
			// kHEALING_INVALID are marked blocked before their healing coroutines start.
			BattleParam.SkillPowerParameterBase parameter_base = new BattleParam.SkillPowerParameterBase();
			parameter_base.player_attack_correction_ = dic_chain_bonus.chain_bonus_power;
			parameter_base.player_attack_kind_ = COMMAND_SKILL_PARAMETER.kMAX_HP;
			parameter_base.target_ = COMMAND_SKILL_PARAMETER_TARGET.Target;

			for (int ii = 0; ii < manager_.player_list.Count; ii++) 
			{
				int heal_hp = GameSystem.instance.battle_calculation_system.recovery_caluclation.GetRecoveryHP( null , manager_.player_list[ii], parameter_base, dic_chain_bonus.chain_bonus_power);
				bool recovery_block = false;
				if (manager_.player_list[ii].CheckCondition (ConditionKind.kHEALING_INVALID)) 
				{
					recovery_block = true;
				}
				StartCoroutine (manager_.player_list[ii].HealingCoroutines (heal_hp, true, recovery_block, 0.0f));
			}
			break;
		case BattleChainBonusController.CHAIN_BONUS_TYPE.BUFF_POWER_UP:

			// Buffs take buff_turn and chain_bonus_power from the bonus data and go to every
			// player in battle_state.player_list, while healing walks manager_.player_list.
			parameter.Condition_Mark = ConditionKind.kATTACK_UP;
			parameter.BuffTurn = dic_chain_bonus.buff_turn;
			parameter.Condition_Power = dic_chain_bonus.chain_bonus_power;

			for (int ii = 0; ii < manager_.battle_main.battle_state.player_list.Count; ii++)
			{
				manager_.battle_main.battle_state.player_list[ii].AddBuff(parameter, false, 0.0f, false);
			}
			break;
		case BattleChainBonusController.CHAIN_BONUS_TYPE.BUFF_DEFENSE_DOWN:
			// This type applies a kDEFENSE_UP condition using the same turn and power fields.
			parameter.Condition_Mark = ConditionKind.kDEFENSE_UP;
			parameter.BuffTurn = dic_chain_bonus.buff_turn;
			parameter.Condition_Power = dic_chain_bonus.chain_bonus_power;
			for (int ii = 0; ii < manager_.battle_main.battle_state.player_list.Count; ii++)
			{
				manager_.battle_main.battle_state.player_list[ii].AddBuff(parameter, false, 0.0f, false);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Returns the type of the next package entry in a rotation that starts at index 1 and wraps
	/// back to 1, so index 0 is never used. With 4 entries it yields entries 1, 2, 3, 1, 2 and so
	/// on.
	/// </summary>
	public int GetRotationItemNum()
	{
		rotation_tex_max = dic_chain_bonus_package.bonus_parameter.Count;
		DictionaryChainBonus dic_chain_bonus =  GameSystem.instance.data_system.dictionary_data_system.GetChainBonusDictionary( dic_chain_bonus_package.bonus_parameter[rotation_tex_num].bonus_id );
		
		rotation_tex_num++;
		
		if ( rotation_tex_num >= rotation_tex_max )
		{
			rotation_tex_num = 1;
		}
		
		return (int)dic_chain_bonus.type;
	}
}
