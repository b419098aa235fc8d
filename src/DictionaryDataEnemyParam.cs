/*
 * Converts the enemy table of the master dictionary into CharacterParam entries kept in
 * param_.list_, and decodes packed enemy AI ids. SetDictionaryText parses the response JSON and
 * hands its dictionary to SetDictionaryData, which calls GetEnemyAiPriority for every enemy.
 * SetParam instead refills the list from an existing param object. Both rebuild the list from
 * scratch, but SetDictionaryData leaves the old entries in place when the incoming enemy list is
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
using WebClient.API.master;
using WebClient.API;
using BattleParam;

// 敵パラメータに関する辞書データ
[System.Serializable]
public class DictionaryDataEnemyParam : DictionaryDataBase<DictionaryParamEnemyParam,		// ParamType
															CharacterParam>					// param_list 要素の型
{
	// Start
	public void Start()
	{
		Init();
	}
	
	// 辞書データのテキストからデータを作成する
	public void SetDictionaryText(string	in_text)
	{
		// The text is decoded twice because the outer ApiResponseStruct carries the dictionary
		// response as a JSON string in its response field.
		ApiResponseStruct	res = JsonUtility.FromJson<ApiResponseStruct>( in_text );
		getDictionaryResponse get = JsonUtility.FromJson<getDictionaryResponse>( res.response );
		
		SetDictionaryData( get.dictionary );
	}
	
	public override void SetDictionaryData(AllDictionary		dic_struct)
	{
		List<DicEnemy>				enemy_param_list = dic_struct.enemy;
		
		// An empty enemy table returns before Clear, so previously loaded enemies stay available.
		if ( enemy_param_list.Count == 0 ) return;
		
		param_.list_.Clear();
		
		foreach( DicEnemy temp_dic_enemy in enemy_param_list )
		{
			CharacterParam			param = new CharacterParam();
			
			param.instance_id			= temp_dic_enemy.enemy_id;
			param.OriginalCharacterID	= temp_dic_enemy.avatar_id;
			param.kind_					= CharacterKind.kEnemy;
			param.level_				= temp_dic_enemy.level;
			// The cast applies to element before the subtraction, so the stored attribute is the
			// Attribute whose value is one below the element number.
			param.attribute_defense_	= (Attribute)temp_dic_enemy.element-1;
			param.max_hp_				= temp_dic_enemy.default_hp;
			param.attack_				= temp_dic_enemy.default_atk;
			param.defense_				= temp_dic_enemy.default_def;
			param.speed_				= temp_dic_enemy.agi;
			param.penetration_			= (float)temp_dic_enemy.through_rate;
			param.guard_rate_			= temp_dic_enemy.guard_rate;
			param.critical_rate_		= (float)temp_dic_enemy.critical_rate;
			param.critical_power_		= (float)temp_dic_enemy.critical;
			
			for( int i = 0; i < temp_dic_enemy.type_match_list.Count; i++ )
			{
				WeaknessParam	temp_weakness = new WeaknessParam();
				temp_weakness.weaknes		= (AttackAttribyute)temp_dic_enemy.type_match_list[i].type;
				temp_weakness.waknes_power	= (float)temp_dic_enemy.type_match_list[i].value;
				
				param.weakness.Add( temp_weakness );
			}
			
			for( int i = 0; i < temp_dic_enemy.type.Count; i++ )
			{
				param.killer_kind_list.Add( temp_dic_enemy.type[i] );
			}
			for( int i = 0; i < temp_dic_enemy.attack_type.Count; i++ )
			{
				param.attack_killer_list.Add( new AttackKillerParam() );
				// Each killer entry pairs attack_type[i] with attack_value[i]; when attack_value
				// is shorter, the later entries keep the AttackKillerParam default for
				// Killer_power_key.
				param.attack_killer_list[i].Killer_kind = temp_dic_enemy.attack_type[i];
				if( temp_dic_enemy.attack_value.Count > i )
				{
					param.attack_killer_list[i].Killer_power_key = temp_dic_enemy.attack_value[i];
				}
			}
			
			foreach( DicSkillSet set in temp_dic_enemy.skill_list )
			{
				// Only the first skill_id of each skill set is recorded; an empty skill_id array
				// throws here.
				param.sub_skill_id_list.Add( set.skill_id[0] );
			}
			
			param.enemy_parameter_type = (ENEMY_PARAMETER_TYPE)temp_dic_enemy.characteristic;
			List<TargetPriority> priority = new List<TargetPriority>();
			priority = GetEnemyAiPriority( temp_dic_enemy.ai_id );
			// GetEnemyAiPriority always returns two entries, one per half of the packed id, so
			// both are copied.
			for( int i = 0; i < 2; i++ )
			{
				param.priority.Add( priority[i] );
			}
			
			// 変動値の算出の為に使用
			param.enemy_variable_parameter.variable_max_hp_				= temp_dic_enemy.hp;
			// The minimum bounds come from the same default_* values already used for max_hp_,
			// attack_ and defense_, while the maximum bounds come from hp, atk and def.
			param.enemy_variable_parameter.variable_min_hp_				= temp_dic_enemy.default_hp;
			param.enemy_variable_parameter.variable_max_attack_			= temp_dic_enemy.atk;
			param.enemy_variable_parameter.variable_min_attack_			= temp_dic_enemy.default_atk;
			param.enemy_variable_parameter.variable_max_defense_		= temp_dic_enemy.def;
			param.enemy_variable_parameter.variable_min_defense_		= temp_dic_enemy.default_def;
			
			for( int i = 0; i < temp_dic_enemy.status_ailment_list.Count; i++ )
			{
				// Ailment types of 100 or less are skipped; a larger type is stored at index type
				// - 100, so type 103 writes condition_resist[3].
				if( ( temp_dic_enemy.status_ailment_list[i].type - 100 ) <= 0 )
				{
					continue;
				}
				param.condition_resist_parameter.condition_resist[ temp_dic_enemy.status_ailment_list[i].type - 100 ] = temp_dic_enemy.status_ailment_list[i].value;
			}
			param_.list_.Add( param );	
		}
	}
	// パラメータをセットする
	public override void SetParam(DictionaryParamEnemyParam	in_param)
	{
		param_.list_.Clear();
		
		foreach( CharacterParam temp_id in in_param.list_ )
		{
			CharacterParam temp_param		= new CharacterParam();
			temp_param					= temp_id.Clone() as CharacterParam;
			
			param_.list_.Add( temp_param );
		}
	}
	
	public List<TargetPriority> GetEnemyAiPriority(int id)
	{	
		List<TargetPriority> temp_target_priority = new List<TargetPriority>();

		// Ids of 100 or less fall back to 111011101, which decodes to two priorities, each with
		// state 1, the high flag set and rate 1 (from "01").
		if( id <= 100 )
		{
			id = 111011101;
		}
		
		// The Substring calls below need at least nine digits, and the leading digit is not read
		// here.
		string	i_id = id.ToString();

		// For 111011101, digits 1 and 5 give the states, digits 2 and 6 the high flags, digits 3-4
		// and 7-8 the rates.
		string[] priority_state = new string[2] { i_id.Substring(1,1), i_id.Substring( 5, 1 ) };
		string[] targetHighState = new string[2] { i_id.Substring(2,1), i_id.Substring( 6, 1 ) };
		string[] priority = new string[2] { i_id.Substring(3,2), i_id.Substring( 7, 2 ) };
		
		for( int i = 0; i < 2; i++ )
		{
			TargetPriority temp_priority = new TargetPriority();
			temp_priority.rate				= int.Parse( priority[i] );
			temp_priority.pri_state			= (TargetPriorityState)int.Parse( priority_state[i] );
			temp_priority.HighState			= ( int.Parse( targetHighState[i] ) == 0 ? false : true );
			
			temp_target_priority.Add( temp_priority );
		}
		
		return temp_target_priority;
	}
	
	public int GetEnemyActionCount(int id)
	{
		// For a nine-digit id the quotient is its leading digit, so 211011101 gives 2; any id
		// below 100000000, including zero and negatives, yields 1.
		int action_count = id / 100000000;
		if( action_count <= 0 )
		{
			action_count = 1;
		}
		
		return action_count;
	}
}
