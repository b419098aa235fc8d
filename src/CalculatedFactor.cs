/*
 * Turns an item's rack level, its first symbol and optionally a character's dictionary bonuses
 * into stat factors for CalculatedEquipParam. The non-suffixed HP, attack and defence properties
 * return a percentage built as 100 + (rack - 1) + symbol multiplier + character bonus. The "_2"
 * properties return flat additions taken from the symbol. Symbol parts are zero for the Rack
 * calculation type or when the symbol list is empty, and only the symbol at index 0 is ever read.
 * Character bonuses apply only when the type is All and a character id of zero or more was given.
 */
using UnityEngine;
using System.Collections.Generic;

public class CalculatedFactor
{
	public readonly int lack_;
	public readonly List<SymbolParam> symbol_;
	public DictionaryCharacter dic_character_;
	public DictionarySymbol dic_sybol;
	public CalculatedEquipParam.CalculationType calc_type_;
	
	public CalculatedFactor( int rack, List<SymbolParam> symbol, CalculatedEquipParam.CalculationType type, int character_id )
	{
		lack_ = rack;
		symbol_ = symbol;
		calc_type_ = type;
		
		// With a negative id, dic_character_ stays null and every factor getter skips the
		// character addition.
		if ( 0 <= character_id ) 
		{
			dic_character_ = GameSystem.instance.data_system.dictionary_data_system.GetCharacterDictionary( character_id );
		}
		// dic_sybol is loaded only when a symbol exists, and it is always taken from the first
		// symbol. GetMainParameter and GetlocksParameter dereference it, so they depend on callers
		// checking symbol_.Count first.
		if ( 1 <= symbol.Count )
		{	
			dic_sybol = GameSystem.instance.data_system.dictionary_data_system.GetSymbolDictionary( symbol[0].master_id );
		}
	}
	
	/// <summary>
	/// Rack 1 adds nothing, and each rack above it adds one percentage point, so rack 5 adds 4.
	/// </summary>
	float LackParameter(){ return ( lack_ - 1 ) * 1.0f;}
	
	public int GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM type )
	{ 
			// Only the symbol's single main effect counts, and only if its type matches. Its value
			// is spread over rarity * 5 levels and scaled by the current level. For example, value
			// 20, rarity 4 and level 10 give 20 / 20 * 10 = 10, and the result is truncated to
			// int.
			if( (int)type == dic_sybol.symbol.main_effect_type )
			{
				return ( (int)( ( ( float )dic_sybol.symbol.main_effect_value / (float)( dic_sybol.symbol.rarity * 5 ) ) * symbol_[ 0 ].level ) );
			}

		return 0;
	}

	public int GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM type )
	{ 
		float par = 0.0f;
		
		// Every sub effect of the first symbol with a matching type is summed, so repeated types
		// stack. Truncation happens once, after the sum.
		for(int i = 0; i < symbol_[ 0 ].sub_effect.Count; i++ )
		{
			if( (int)type == symbol_[ 0 ].sub_effect[ i ].param_type )
			{
				par += symbol_[ 0 ].sub_effect[ i ].value;
			}
		}
		
		return ( (int)par );
	}

	public int GetlocksParameter( GameDefine.SYMBOL_SET_PARAM type )
	{ 
		// The set effect value is returned whole, regardless of the symbol's level.
		if( (int)type == dic_sybol.symbol.set_effect_type )
		{
			return dic_sybol.symbol.set_effect_value;
		}
		return 0;
	}
	
	float SymbolAddParameter( GameDefine.SYMBOL_PARAM_NUM type )
	{ 
		// The Rack type ignores symbols entirely, so only rack and character parts remain.
		if( calc_type_ == CalculatedEquipParam.CalculationType.Rack )
		{
			return 0;
		}
		float par = 0.0f;
		float par_sub = 0.0f;
		float par_no = 0.0f;
		
		// With no symbol attached, the flat addition is 0.
		if( 1 <= symbol_.Count )
		{
			switch ( type )
			{
				case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_MAX_HP:
					par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_HP_ADD );
					par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_HP_ADD );
					return par + par_sub;
				case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_ATTACK:
					par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_ATK_ADD );
					par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_ATK_ADD );
					return par + par_sub;
				case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_DEFENSE:
					par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_DEF_ADD );
					par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_DEF_ADD );
					return par + par_sub;
				case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_SPEED:
					par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_SPEED_ADD );
					par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_SPEED_ADD );
					return par + par_sub;
				case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_CRITICAL_RATE:
					par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_CRITICAL_RATE_ADD );
					par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_CRITICAL_RATE_ADD );
					// For the critical stats, the symbol's set effect joins the flat addition. For
					// HP, attack, defence and speed it goes into the multiplier instead.
					par_no = GetlocksParameter( GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_CRITICAL_RATE );
					return par_no + par + par_sub;
				case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_CRITICAL:
					par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_CRITICAL_ADD );
					par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_CRITICAL_ADD );
					par_no = GetlocksParameter( GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_CRITICAL_POWER );
					return par_no + par + par_sub;
				// Kinds without an additive symbol bonus contribute nothing.
				default:
					return 0.0f;
			}
		}
		return 0.0f;
	}
	float SymbolMultiplParameter( GameDefine.SYMBOL_PARAM_NUM type )
	{ 
		if( calc_type_ == CalculatedEquipParam.CalculationType.Rack )
		{
			return 0;
		}
		
		float par = 0.0f;
		float par_sub = 0.0f;
		float par_no = 0.0f;
		
		// HP, attack, defence and speed are the only kinds with a multiplier, and each multiplier
		// adds the main, sub and set effect values in percentage points.
		if( 1 <= symbol_.Count )
		{
			switch ( type )
			{
			case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_MAX_HP:
				par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_HP_MULTIPLIER );
				par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_HP_MULTIPLIER );
				par_no = GetlocksParameter( GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_HP );
				return par_no + par + par_sub;
			case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_ATTACK:
				par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_ATK_MULTIPLIER );
				par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_ATK_MULTIPLIER );
				par_no = GetlocksParameter( GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_ATK );
				return par_no + par + par_sub;
			case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_DEFENSE:
				par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_DEF_MULTIPLIER );
				par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_DEF_MULTIPLIER );
				par_no = GetlocksParameter( GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_DEF );
				return par_no + par + par_sub;
			case GameDefine.SYMBOL_PARAM_NUM.SYMBOL_SPEED:
				par = GetMainParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_SPEED_MULTIPLIER );
				par_sub = GetSubParameter( GameDefine.SYMBOL_MAIN_PARAM.SYMBOL_MAIN_PARAM_SPEED_MULTIPLIER );
				par_no = GetlocksParameter( GameDefine.SYMBOL_SET_PARAM.SYMBOL_SET_PARAM_SPEED );
				return par_no + par + par_sub;
				default:
					return 0.0f;
			}
		}
		return 0.0f;
	}


	public float factor_hp
	{
		get
		{
			float lack = LackParameter();
			float symbol = SymbolMultiplParameter( GameDefine.SYMBOL_PARAM_NUM.SYMBOL_MAX_HP );
			float addition = 0.0f;
		
			if ( dic_character_ != null && calc_type_ == CalculatedEquipParam.CalculationType.All)
			{
				addition = dic_character_.hp;
			}
		
			// For example, rack 3, symbol multiplier 15 and character bonus 10 give 100 + 2 + 15 +
			// 10 = 127, which CalculatedEquipParam divides by 100.
			float answer =  ( 100.0f + lack + symbol + addition );
			return answer;
		}
	}
	
	public float factor_hp_2
	{
		get
		{
			return SymbolAddParameter( GameDefine.SYMBOL_PARAM_NUM.SYMBOL_MAX_HP );
		}
	}

	
	public float factor_attack
	{
		get
		{
			float lack = LackParameter();
			float symbol = SymbolMultiplParameter( GameDefine.SYMBOL_PARAM_NUM.SYMBOL_ATTACK );
			float addition = 0.0f;
		
			if ( dic_character_ != null && calc_type_ == CalculatedEquipParam.CalculationType.All)
			{
				addition = dic_character_.attack;
			}
		
			float answer =  ( 100.0f + lack + symbol + addition );
			return answer;
		}
	}
	
	public float factor_attack_2
	{
		get
		{
			return SymbolAddParameter( GameDefine.SYMBOL_PARAM_NUM.SYMBOL_ATTACK );
		}
	}	
	
	public float factor_defence
	{
		get
		{
			float lack = LackParameter();
			float symbol = SymbolMultiplParameter( GameDefine.SYMBOL_PARAM_NUM.SYMBOL_DEFENSE );
			float addition = 0.0f;
			
			if ( dic_character_ != null && calc_type_ == CalculatedEquipParam.CalculationType.All)
			{
				addition = dic_character_.defence;
			}
			
			float answer =  ( 100.0f + lack + symbol + addition );
			return answer;
		}
	}
	
	public float factor_defence_2
	{
		get
		{
			return SymbolAddParameter( GameDefine.SYMBOL_PARAM_NUM.SYMBOL_DEFENSE );
		}
	}
	
	/// <summary>
	/// Unlike the other factors, speed takes no rack or symbol part, because symbol speed comes in
	/// through factor_speed_2.
	/// </summary>
	public float factor_speed
	{
		get
		{
			float addition = 0.0f;
		
			if ( dic_character_ != null && calc_type_ == CalculatedEquipParam.CalculationType.All)
			{
				addition = dic_character_.speed;
			}
		
			// This is returned as a ratio rather than a percentage: a character bonus of 20 gives
			// 1.2.
			float answer =  ( 100.0f + addition ) / 100.0f;
			return answer;
		}
	}

	public float factor_speed_2
	{
		get
		{
			return SymbolAddParameter( GameDefine.SYMBOL_PARAM_NUM.SYMBOL_SPEED );
		}
	}
	
	public float factor_critical_rate
	{
		get
		{
			// The symbol part and the character part (in the "_2" property) are kept separate so
			// that CalculatedEquipParam can add the character part only for costumes.
			return SymbolAddParameter( GameDefine.SYMBOL_PARAM_NUM.SYMBOL_CRITICAL_RATE );
		}
	}
	
	public float factor_critical_rate_2
	{
		get
		{
			float addition = 0.0f;
		
			if ( dic_character_ != null && calc_type_ == CalculatedEquipParam.CalculationType.All)
			{
				addition = dic_character_.critical_rate;
			}
			return addition;
		}
	}

	public float factor_critical_power
	{
		get
		{
			return SymbolAddParameter( GameDefine.SYMBOL_PARAM_NUM.SYMBOL_CRITICAL );
		}
	}
	
	public float factor_critical_power_2
	{
		get
		{
			float addition = 0.0f;
		
			if ( dic_character_ != null && calc_type_ == CalculatedEquipParam.CalculationType.All)
			{
				addition = dic_character_.critical_power;
			}
			return addition;
		}
	}
}
