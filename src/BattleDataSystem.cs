using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;

//--------------------------------------
/// <summary>
/// バトルデータシステム.
/// What a battle needs from the screens before it (type, parties, enemies, floor) and what it hands
/// to the result screens (the quest-wide result, the kizuna gauges); also the battle's resource
/// managers, kept across scenes.
/// </summary>
//--------------------------------------
public class BattleDataSystem : MonoBehaviour
{
	/// <summary>
	/// バトルの種類
	/// </summary>
	public enum BATTLE_TYPE
	{
		NORMAL,		//!< 通常(ストーリー)
		/// <summary>
		/// Same value as NORMAL, so ARENA stays 1 and SPEED_RUN 2; a switch cannot have case labels
		/// for both QUEST and NORMAL.
		/// </summary>
		QUEST = NORMAL,	//!< クエスト (a story quest's battle: quests set NORMAL, the battle reads QUEST)
		ARENA,		//!< アリーナ
		SPEED_RUN,	//!< スピードラン(ダンジョン)
	}

	/// <summary>
	/// バトルの結果
	/// </summary>
	public enum BATTLE_RESULT
	{
		kNONE,		//!< 未決
		kCLEAR,		//!< クリア
		kDEADPARTY,	//!< 全滅
		kRETIRE,	//!< リタイア
	}

	/// <summary>
	/// ウェーブの種類
	/// </summary>
	public enum WaveType
	{
		Normal,		//!< 通常
		Boss,		//!< ボス
	}

	/// <summary>
	/// 敵の種類
	/// </summary>
	public enum EnemyType
	{
		Normal,		//!< 通常の敵
		Pvp,		//!< PVPの相手
	}

	/// <summary>
	/// Quest-wide result: each battle's totals are added here at its end (BattleResultController).
	/// </summary>
	[System.Serializable]
	public class BattleResult
	{
		public BATTLE_RESULT	result							= BATTLE_RESULT.kNONE;	//!< 結果
		public bool				time_up							= false;				//!< ターン切れ
		public int				total_battle_count				= 0;	//!< バトルした回数
		public int				total_player_attack_damage		= 0;	//!< 与えたダメージ量
		public int				max_player_attack_damage		= 0;	//!< 一回攻撃の最大ダメージ量
		public int				total_player_attack_overkill_damage	= 0;	//!< オーバーキルダメージ量
		public int				total_player_attack_hit_count	= 0;	//!< ヒット数
		public int				max_player_attack_hit_count		= 0;	//!< 一回攻撃の最大ヒット数
		public int				total_kizuna_drive_count		= 0;	//!< 絆ドライブの回数
		public int				total_chain_count				= 0;	//!< チェイン数
		public int				total_player_turn_count			= 0;	//!< 行動した数
		public int				total_wait_time					= 0;	//!< 総経過時間
		public int				total_dead_player_count			= 0;	//!< 死んだプレイヤー数
		public int				total_roulette_start			= 0;	//!< ルーレットした回数
		public int				total_chain_strength_stone		= 0;	//!< チェインボーナスの強化石
		public int				total_chain_friend_point		= 0;	//!< チェインボーナスのフレンドポイント
		public int				total_chain_speedrun_point		= 0;	//!< チェインボーナスのスピードランポイント
		public int				total_drop_strength_stone		= 0;	//!< ドロップした強化石
		public List<questResultAPI.BattleNumber>	enemy_knock_down_list	= new List<questResultAPI.BattleNumber>();	//!< バトル毎の敵の倒れ方
		public List<BattleParam.DropItem>			drop_item_list			= new List<BattleParam.DropItem>();		//!< ドロップアイテム
	}

	/// <summary>
	/// 絆ゲージ (kizuna_gauge[(int)KizunaGaugeTarget])
	/// </summary>
	[System.Serializable]
	public class KizunaGaugeParam
	{
		public int	kizuna_gauge_num	= 0;		//!< 絆ポイント
		public bool	fever_flag			= false;	//!< フィーバーフラグ
		public int	fever_turn_count	= 0;		//!< フィーバーのターン数
	}

	public BattleResourcesManager			resources_manager_;					//!< バトルのリソース
	public BattleEffectResourcesManager		effect_resources_manager;			//!< エフェクトのリソース
	public BattleVoiceManager				voice_manager;						//!< ボイス
	public CharacterAiManager				ai_manager;							//!< 敵のAI
	public BattleBackGroundControl			back_ground_ctrl;					//!< 背景

	public AbilityController				ability_control		= new AbilityController();	//!< スキル・アビリティ効果

	public BATTLE_TYPE						battle_type			= BATTLE_TYPE.NORMAL;		//!< バトルの種類
	public WaveType							wave_type			= WaveType.Normal;			//!< ウェーブの種類
	public EnemyType						enemy_type			= EnemyType.Normal;			//!< 敵の種類
	public BattleResult						battle_result		= new BattleResult();		//!< 結果
	public KizunaGaugeParam[]				kizuna_gauge		= { new KizunaGaugeParam(), new KizunaGaugeParam() };	//!< 絆ゲージ

	public bool								is_special_mission	= false;	//!< 特殊ボスのミッション
	public int								battle_floor_id		= 0;		//!< 背景のフロアID
	public int								Kizuna_Gauge_Coefficient	= 0;	//!< 絆ゲージの係数
	public int								arena_kizuna_ratio	= 0;		//!< アリーナの絆ゲージの係数

	public List<PartyMemoriaIdList>			party_data_list_	= new List<PartyMemoriaIdList>();	//!< パーティー毎のメモリア
	public List<SummonData>					summon_list_		= new List<SummonData>();			//!< パーティー毎の召喚獣
	public List<EnemyParty>					enemy_param_org		= new List<EnemyParty>();			//!< バトル毎の敵
	public List<BattleParam.BackupWaitTimeParam>	backup_wait_time_parameter	= new List<BattleParam.BackupWaitTimeParam>();	//!< 控えの待ち時間
	public Dictionary<ConditionKind, BattleParam.ConditionParam>	conditionParam_dictionary	= new Dictionary<ConditionKind, BattleParam.ConditionParam>();	//!< 状態変化のパラメータ

	/// <summary>
	/// Runs in step with party_source_list_: entry i there is the memoria that entry i here was
	/// built from.
	/// </summary>
	List<BattleParam.CharacterParty>		party_list_			= new List<BattleParam.CharacterParty>();	//!< パーティー (party_data_list_ から作る)
	List<PartyMemoriaIdList>				party_source_list_	= new List<PartyMemoriaIdList>();			//!< パーティーを作った時のメモリア

	//--------------------------------------
	/// <summary>
	/// 初期化. A new run starts with a fresh result, empty gauges and its parties made anew.
	/// </summary>
	//--------------------------------------
	public void Init()
	{
		ResetResultParam();
		ResetHeatGauge();
		ability_control.Init();
		// Clearing both lists makes the next GetPartyData build every party again, dropping HP
		// left from an earlier run.
		party_list_.Clear();
		party_source_list_.Clear();
	}

	//--------------------------------------
	/// <summary>
	/// 結果のリセット.
	/// </summary>
	//--------------------------------------
	public void ResetResultParam()
	{
		// A new object rather than zeroed fields, so drop_item_list and enemy_knock_down_list
		// start empty as well.
		battle_result = new BattleResult();
	}

	//--------------------------------------
	/// <summary>
	/// 絆(共鳴)ゲージのリセット.
	/// </summary>
	//--------------------------------------
	public void ResetHeatGauge( int in_gauge_num = 0 )
	{
		foreach( KizunaGaugeParam gauge in kizuna_gauge )
		{
			// Every gauge gets in_gauge_num and leaves fever; the default 0 empties them.
			gauge.kizuna_gauge_num	= in_gauge_num;
			gauge.fever_flag		= false;
			gauge.fever_turn_count	= 0;
		}
	}

	//--------------------------------------
	/// <summary>
	/// これまでのバトルで入手したアイテムの数 (レア度毎). As the battle's own count, by the first
	/// rarity of each drop.
	/// </summary>
	//--------------------------------------
	public int GetItemRarityNum( int in_rarity )
	{
		int count = 0;
		foreach( BattleParam.DropItem item in battle_result.drop_item_list )
		{
			// Only the first rarity entry is compared, so each drop needs at least one.
			if( in_rarity == item.reality[ 0 ] )
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// これまでのバトルで入手した強化石 (ドロップとルーレット).
	/// </summary>
	public int GetPowerUpStoneNum()
	{
		return battle_result.total_drop_strength_stone + battle_result.total_chain_strength_stone;
	}

	/// <summary>
	/// これまでのバトルで入手したスピードランポイント.
	/// </summary>
	public int GetSpeedRunPointNum()
	{
		return battle_result.total_chain_speedrun_point;
	}

	/// <summary>
	/// Also true for QUEST, which has NORMAL's value.
	/// </summary>
	public bool is_normal_battle	{ get { return battle_type == BATTLE_TYPE.NORMAL; } }
	public bool is_arena_battle		{ get { return battle_type == BATTLE_TYPE.ARENA; } }
	public bool is_dungeon_battle	{ get { return battle_type == BATTLE_TYPE.SPEED_RUN; } }

	/// <summary>
	/// 敵のバトルパラメータ (kept by the battle's resource manager).
	/// </summary>
	public Dictionary<BattleParam.CharacterParam, BattleParam.BattleParameter> enemy_battle_parameter
	{
		get { return resources_manager_.enemy_battle_parameter; }
	}

	//--------------------------------------
	/// <summary>
	/// バトルパラメータの取得. A character's motion data, made empty on first use and filled by the
	/// battle's loader.
	/// </summary>
	//--------------------------------------
	public BattleParam.BattleParameter GetBattleParameter( BattleParam.CharacterParam in_param )
	{
		// Players and enemies are kept in separate tables, chosen by CheckPlayer.
		var battle_parameters = in_param.CheckPlayer() ? resources_manager_.player_battle_parameter : resources_manager_.enemy_battle_parameter;
		BattleParam.BattleParameter battle_parameter;
		// A missing entry is added empty, so later calls and the loader share that same object.
		if( !battle_parameters.TryGetValue( in_param, out battle_parameter ) )
		{
			battle_parameter = new BattleParam.BattleParameter();
			battle_parameters.Add( in_param, battle_parameter );
		}
		return battle_parameter;
	}

	/// <summary>
	/// 出撃するパーティー
	/// </summary>
	public BattleParam.CharacterParty battle_party
	{
		// select_party_id must not be negative; GetPartyData grows its lists for any larger index.
		get { return GetPartyData( GameSystem.instance.data_system.user_param.select_party_id ); }
	}

	//--------------------------------------
	/// <summary>
	/// パーティーの取得. The party is made from party_data_list_[in_index] on first use, and again
	/// when that list names other memoria; in between it keeps what the battle wrote (HP).
	/// </summary>
	//--------------------------------------
	public BattleParam.CharacterParty GetPartyData( int in_index )
	{
		// Pads both lists together so in_index exists in each; padding slots hold an empty party
		// and an empty source.
		while( party_list_.Count <= in_index )
		{
			party_list_.Add( new BattleParam.CharacterParty() );
			party_source_list_.Add( new PartyMemoriaIdList() );
		}

		// An index past party_data_list_ is compared as a fresh PartyMemoriaIdList, like the
		// padding source.
		PartyMemoriaIdList source = in_index < party_data_list_.Count ? party_data_list_[ in_index ] : new PartyMemoriaIdList();
		// Building only on a change keeps what the battle wrote, such as HP, across calls; a
		// rebuild starts everyone at full HP again.
		if( !IsSameMemoria( source, party_source_list_[ in_index ] ) )
		{
			party_list_[ in_index ]			= CreateParty( source );
			party_source_list_[ in_index ]	= source.Clone();
		}
		return party_list_[ in_index ];
	}

	/// <summary>
	/// Equal only with the same length and the same costume and weapon at each position; order
	/// counts, so a reordered party is seen as changed and rebuilt.
	/// </summary>
	static bool IsSameMemoria( PartyMemoriaIdList in_a, PartyMemoriaIdList in_b )
	{
		if( in_a.memoria_id_list_.Count != in_b.memoria_id_list_.Count )
		{
			return false;
		}
		for( int i = 0; i < in_a.memoria_id_list_.Count; ++i )
		{
			if( in_a.memoria_id_list_[ i ].costume_ != in_b.memoria_id_list_[ i ].costume_ ||
				in_a.memoria_id_list_[ i ].weapon_ != in_b.memoria_id_list_[ i ].weapon_ )
			{
				return false;
			}
		}
		return true;
	}

	//--------------------------------------
	/// <summary>
	/// パーティーの作成. One player character a memoria with a costume: its status is the sum of
	/// its costume's and weapon's, at full HP.
	/// </summary>
	//--------------------------------------
	BattleParam.CharacterParty CreateParty( PartyMemoriaIdList in_source )
	{
		DataSystem				data_system	= GameSystem.instance.data_system;
		UserParam				user_param	= data_system.user_param;
		DictionaryDataSystem	dictionary	= data_system.dictionary_data_system;

		var party = new BattleParam.CharacterParty();
		foreach( PartyMemoriaId memoria in in_source.memoria_id_list_ )
		{
			// Costume 0 marks an empty slot with no character, so the party can be shorter than
			// memoria_id_list_ and its indices shifted from it.
			if( memoria.costume_ == 0 )
			{
				continue;
			}
			UserEquipParam costume	= user_param.get_costume_instance_data( memoria.costume_ );
			UserEquipParam weapon	= user_param.get_weapon_instance_data( memoria.weapon_ );
			int character_id		= dictionary.GetCostumeDictionary( costume.id ).character_id_;

			var param = new BattleParam.CharacterParam();
			param.kind_						= CharacterKind.kPlayer;
			param.OriginalCharacterID		= character_id;
			param.costume_user_equip_param_	= costume.Clone();
			param.weapon_user_equip_param_	= weapon.Clone();
			param.weapon_kind				= dictionary.GetWeaponDictionary( weapon.id ).weapon_kind;
			// The attack attribute comes from the weapon; the defense attribute and the level come
			// from the costume.
			param.attribute_attack_			= weapon.attribute;
			param.attribute_defense_		= costume.attribute;
			param.level_					= costume.level;

			// Each stat is the costume's value plus the weapon's, e.g. costume hp 1200 and weapon
			// hp 300 give max_hp_ 1500.
			foreach( UserEquipParam equip in new[] { costume, weapon } )
			{
				var calculated = new CalculatedEquipParam( equip, CalculatedEquipParam.CalculationType.All, character_id );
				param.max_hp_			+= calculated.hp;
				param.attack_			+= calculated.attack;
				param.defense_			+= calculated.defence;
				param.speed_			+= calculated.speed;
				param.critical_rate_	+= calculated.critical_rate;
				param.critical_power_	+= calculated.critical_power;
				param.penetration_		+= calculated.penetration;
				param.guard_rate_		+= calculated.guard_rate;
			}
			// A snapshot of the summed equipment stats, taken before sub skills and HP are set.
			param.memoria_basic_param = param.Clone() as BattleParam.CharacterParameterBase;

			// Sub skills come from both pairings, (weapon, costume) then (costume, weapon); a
			// skill_master_id already listed is skipped, so first-seen order is kept.
			var skills = new EquipSkillList( weapon, costume ).sub_skills;
			skills.AddRange( new EquipSkillList( costume, weapon ).sub_skills );
			foreach( SkillStatus skill in skills )
			{
				if( !param.sub_skill_id_list.Contains( skill.skill_master_id ) )
				{
					param.sub_skill_id_list.Add( skill.skill_master_id );
				}
			}
			// Set last, so every character starts at the full summed max HP.
			param.hp_ = param.max_hp_;

			party.param_list.Add( param );
		}
		return party;
	}

	//--------------------------------------
	/// <summary>
	/// スキルの強化パラメータ. A skill's growth (by its level) as the bonuses that its motion adds;
	/// a passive (friendship) skill also grows its range and rate.
	/// </summary>
	//--------------------------------------
	public SkillLvupParameter GetSkillLevelUpParam( SkillStatus in_skill_status, bool is_passive )
	{
		var growth = in_skill_status.growth_data;
		var result = new SkillLvupParameter();
		result.level						= in_skill_status.skill_level;
		// Fields are added onto a new SkillLvupParameter, so each ends as its default plus the
		// growth value.
		result.wait_time					+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_COMMAND_WAIT ];
		result.charge_time					+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_COMMAND_CHARGE_TIME ];
		// Range and rate grow only for passive skills; otherwise they keep their defaults.
		if( is_passive )
		{
			result.passive_range_power		+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_FRIEND_BAD_STATUS_RATE ];
			result.passive_rate				+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_FRIEND_SKILL_RATE ];
		}
		result.player_attack_correction[ 0 ]	+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_ADD_PARAM_1 ];
		result.player_attack_correction[ 1 ]	+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_ADD_PARAM_2 ];
		result.player_attack_correction[ 2 ]	+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_ADD_PARAM_3 ];
		result.enemy_defence_correction		+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_IGNORE_DEFENSE ];
		result.secondary_correction			+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_SECONDARY_RATE ];
		result.hitpoint_change_num			+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_HP_CHANGE_VALUE ];
		result.guard_rate					+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_DOWN_GUARD_RATE ];

		GameDefine.MASTER_SKILL_GROWTH[] power	= { GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_STATE_1, GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_STATE_2, GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_STATE_3, GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_STATE_4 };
		GameDefine.MASTER_SKILL_GROWTH[] rate	= { GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_STATE_RATE_1, GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_STATE_RATE_2, GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_STATE_RATE_3, GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_STATE_RATE_4 };
		GameDefine.MASTER_SKILL_GROWTH[] turn	= { GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_STATE_DURATION_TIME_1, GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_STATE_DURATION_TIME_2, GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_STATE_DURATION_TIME_3, GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_STATE_DURATION_TIME_4 };
		// Each of the four state slots gets the all-state growth plus its own, e.g. all-state
		// power 5 and slot-2 power 3 give condition_power[1] = 8; all three arrays need four
		// entries.
		for( int i = 0; i < 4; ++i )
		{
			result.condition_power[ i ]	+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_ALL_STATE ] + growth[ power[ i ] ];
			result.condition_rate[ i ]	+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_CHANGE_ALL_STATE_RATE ] + growth[ rate[ i ] ];
			result.condition_turn[ i ]	+= growth[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_ALL_STATE_DURATION_TIME ] + growth[ turn[ i ] ];
		}
		return result;
	}

	//--------------------------------------
	/// <summary>
	/// コスチュームのサブスキル. Skill ids carry the weapon kind as 10000 × kind (81 0k xxxx for a
	/// weapon's, 82 0k xxxx for a costume's): the motion is that kind's motion of the same id, with
	/// the costume skill's attack data.
	/// </summary>
	//--------------------------------------
	public MotionParamClass GetCostumeSubSkillMotionParam( MotionAttackData in_attack_data )
	{
		ResourcesDataSystem resources = GameSystem.instance.data_system.resources_data_system;
		// E.g. skill_id 82030015: / 10000 is 8203 and % 100 is 3, the weapon kind; the full id is
		// passed unchanged.
		MotionParamClass motion = resources.GetWeaponSkillData( ( in_attack_data.skill_id / 10000 ) % 100, in_attack_data.skill_id );
		// The kind has no motion with this id; callers must handle null.
		if( motion == null )
		{
			return null;
		}
		// The clone, not the motion from GetWeaponSkillData, receives the costume skill's attack
		// data.
		motion = motion.Clone();
		motion.attack_data = in_attack_data;
		return motion;
	}

	//--------------------------------------
	/// <summary>
	/// スキルエフェクトの登録. Lists the effects of a player character's motions for loading.
	/// </summary>
	//--------------------------------------
	public void SkillEffectListAdd( BattleParam.CharacterParam in_param )
	{
		BattleParam.BattleParameter battle_parameter = GetBattleParameter( in_param );
		// A copy of skill_list, so adding the three fixed motions leaves the parameter's own list
		// unchanged; any of them may be null and is skipped.
		var motions = new List<MotionParamClass>( battle_parameter.skill_list );
		motions.Add( battle_parameter.attack_param );
		motions.Add( battle_parameter.kizuna_attack_param );
		motions.Add( battle_parameter.main_kizuna_attack_param );
		foreach( MotionParamClass motion in motions )
		{
			if( motion == null )
			{
				continue;
			}
			foreach( AttackEffectData effect in motion.attackEffect.Effects )
			{
				// The test depends only on the motion, so all of a motion's effects go to one
				// list: the normal attack and negative IDs by weapon kind alone, others by ID too.
				if( motion == battle_parameter.attack_param || motion.ID < 0 )
				{
					effect_resources_manager.AddListWeaponNormalAttack( in_param.weapon_kind, effect.EffectName );
				}
				else if( motion.special_sub_skill )
				{
					effect_resources_manager.AddListSpecialSkill( in_param.weapon_kind, motion.ID, effect.EffectName );
				}
				else
				{
					effect_resources_manager.AddListWeaponSkill( in_param.weapon_kind, motion.ID, effect.EffectName );
				}
			}
		}
	}
}
