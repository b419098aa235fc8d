/*
 * Builds the weapon table from the weapon rows of an AllDictionary. Each row's ids, rarity, weapon
 * kind, element, maximum stats, first skill ids, killer lists, type match list and extra skill
 * list go into a DictionaryWeapon, and SetParam swaps in a copy of a prepared list.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// 武器辞書
public class DictionaryDataWeapon : DictionaryDataBase<DictionaryParamWeapon, DictionaryWeapon>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicWeapon> in_list = dic_struct.weapon;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicWeapon in_data in in_list )
		{
			DictionaryWeapon member = new DictionaryWeapon();
			member.weapon_id			= in_data.weapon_id;
			member.parent_id			= in_data.parent_id;
			member.rare					= in_data.rarity;
			member.weapon_kind			= (Weapon)in_data.weapon_type;
			// The server element is first cast to GameDefine.MASTER_ELEMENT, then toAttribute
			// turns it into the battle Attribute.
			member.attribute			= ((GameDefine.MASTER_ELEMENT)in_data.element).toAttribute();
			// Any nonzero is_stone gives true.
			member.can_use_magicstone	= in_data.is_stone != 0;

			member.max_param_.max_hp_			= in_data.max_hp;
			member.max_param_.attack_			= in_data.max_atk;
			member.max_param_.defense_			= in_data.max_def;
			member.max_param_.speed_			= in_data.max_agi;
			member.max_param_.penetration_		= (float)in_data.through;
			member.max_param_.guard_rate_		= in_data.guard_rate;
			member.max_param_.critical_rate_	= (float)in_data.critical_rate;
			member.max_param_.critical_power_	= (float)in_data.critical;

			// As for enemies, each skill set gives its first skill id, one slot per rarity step.
			foreach( DicSkillSet set in in_data.skill_list )
			{
				member.skill_.Add( set.skill_id[0] );
			}
			// Killer kinds and their power keys are parallel lists.
			member.killer_kind_list_	= new List<int>( in_data.attack_type );
			// Each list is copied, so the entry owns its lists apart from the row's.
			member.killer_rate_			= new List<int>( in_data.attack_value );
			member.match_list			= new List<TypeMatchData>( in_data.type_match_list );
			member.ex_skill_			= new List<ExtraSkill>( in_data.ex_skills );
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamWeapon in_param)
	{
		param_.list_ = new List<DictionaryWeapon>( in_param.list_ );
	}
}
