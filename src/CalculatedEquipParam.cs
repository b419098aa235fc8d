/*
 * Computes an equipment item's battle stats from its dictionary entry, its level and rarity, and
 * the factors produced by a CalculatedFactor built from the item's rack, symbols, calculation type
 * and optional character. The dictionary entry comes from the costume dictionary when the item is
 * a costume and from the weapon dictionary otherwise. HP, attack and defence scale a
 * level-interpolated base by a percent factor and then add a flat bonus. Speed multiplies the raw
 * dictionary value by a ratio, and the critical stats are plain sums. Every property is recomputed
 * on each read, and combat power reads all the other stat properties again.
 */
using UnityEngine;

public class CalculatedEquipParam 
{
	public enum CalculationType
	{
		Rack,
		RackSymbol,
		All,
	}

	public readonly UserEquipParam source_;
	public readonly CalculationType calc_type_;
	public readonly int character_id_;
	DictionaryEquipBase equip_dictionary_;
	readonly int max_level_;
	
	CalculatedFactor factor_;

	public CalculatedEquipParam( UserEquipParam source, CalculationType calc_type )
	{
		source_ = source;
		calc_type_ = calc_type;
		// A negative id tells CalculatedFactor not to load a character dictionary, so no character
		// bonuses are applied.
		character_id_ = -1;
		this.equip_dictionary_ = source.kind_ == MemoriaKind.Costume ? dict_system.GetCostumeDictionary( source.id ) : dict_system.GetWeaponDictionary( source.id );
		max_level_ = source.GetLevelMax();
		
		factor_ = new CalculatedFactor( source_.rack, source_.symbol, calc_type, character_id_ );
	}
		
	public CalculatedEquipParam( UserEquipParam source, CalculationType calc_type, int character_id )
	{
		source_ = source;
		calc_type_ = calc_type;
		character_id_ = character_id;
		this.equip_dictionary_ = source.kind_ == MemoriaKind.Costume ? dict_system.GetCostumeDictionary( source.id ) : dict_system.GetWeaponDictionary( source.id );
		max_level_ = source.GetLevelMax();
		
		factor_ = new CalculatedFactor( source_.rack, source_.symbol, calc_type, character_id_ );
	}
	
	/// <summary>
	/// Quadratic in rarity: rare 1 gives 2 + 1.8 + 17.2 = 21, and rare 3 gives 18 + 5.4 + 17.2 =
	/// 40.6. CalculateBasicStatus treats the result as a percentage.
	/// </summary>
	float Rarity_Factor()
	{
		float x = source_.rare;
		return 2 * x * x + 1.8f * x + 17.2f;
	}
	
	/// <summary>
	/// One fifth of the dictionary maximum is granted at level 0, and the other four fifths grow
	/// linearly up to max_level_. For example, max 1000, max level 50 and level 25 give 200 + 800 /
	/// 50 * 25 = 600, and 600 * 21 / 100 gives 126 at rarity 1.
	/// </summary>
	int CalculateBasicStatus( float max_value )
	{
		float f0 = max_value / 5;
		float f1 = max_value - (max_value / 5);
		
		float total = f0 + f1 / max_level_ * source_.level;
		
		return (int)(total * Rarity_Factor() / 100);
	}
	
	public int hp
	{
		get
		{
			float base_param = CalculateBasicStatus( equip_dictionary_.max_param_.max_hp_ );
			float factor = factor_.factor_hp;
			float factor_val = factor_.factor_hp_2;
			
			// The factor is a percentage with 100 as neutral, and factor_val is a flat addition.
			// For example, base 126, factor 110 and add 5 give 138.6 + 5, which truncates to 143.
			return (int)( base_param * ( factor / 100f ) + factor_val );
		}
	}
	
	public int attack
	{
		get
		{
			float base_param = CalculateBasicStatus( equip_dictionary_.max_param_.attack_ );
			float factor = factor_.factor_attack;
			float factor_val = factor_.factor_attack_2;
			
			return (int)( base_param * ( factor / 100f ) + factor_val );
		}
	}
	
	public int defence
	{
		get
		{
			float base_param = CalculateBasicStatus( equip_dictionary_.max_param_.defense_ );
			float factor = factor_.factor_defence;
			float factor_val = factor_.factor_defence_2;
			
			return (int)( base_param * ( factor / 100f ) + factor_val );
		}
	}
	
	public int speed
	{
		get
		{
			// Speed skips the level and rarity scaling and uses the dictionary value as it stands.
			float base_param = equip_dictionary_.max_param_.speed_;
			float factor = factor_.factor_speed;
			float factor_val = factor_.factor_speed_2;
			
			// factor_speed is already a ratio with 1.0 as neutral, so there is no division by 100
			// here.
			return (int)( base_param * factor + factor_val );
		}
	}
	
	public int critical_rate
	{
		get
		{
			float base_param =  equip_dictionary_.max_param_.critical_rate_;
			float factor = factor_.factor_critical_rate;
			float factor_val = 0.0f;
			
			// The character's critical bonus is added only for costumes, and weapons get the
			// symbol part alone.
			if( source_.kind_ == MemoriaKind.Costume )
			{
				factor_val = factor_.factor_critical_rate_2;
			}
			
			return (int)(base_param + factor + factor_val);
		
		}
	}
	
	public int critical_power
	{
		get
		{
			float base_param = equip_dictionary_.max_param_.critical_power_;
			float factor = factor_.factor_critical_power;
			float factor_val = 0.0f;
			
			if( source_.kind_ == MemoriaKind.Costume )
			{
				factor_val = factor_.factor_critical_power_2;
			}
			
			return (int)(base_param + factor + factor_val);
		}
	}

	public int penetration
	{
		get
		{
			float base_param = equip_dictionary_.max_param_.penetration_;
			
			return (int)base_param;
		}
	}

	public int guard_rate
	{
		get
		{
			float base_param = equip_dictionary_.max_param_.guard_rate_;
			
			return (int)base_param;
		}
	}

	public int conbat_powor
	{
		get
		{
			// Combat power weights the stats: attack x3, defence x2, critical rate x100 and
			// critical power x10, with HP and speed counted once.
			return hp + ( attack * 3 ) + ( defence * 2 ) + speed + ( critical_rate * 100 ) + ( critical_power * 10 );
		}
	}
	
	DictionaryDataSystem dict_system { get { return GameSystem.instance.data_system.dictionary_data_system; } }
}
