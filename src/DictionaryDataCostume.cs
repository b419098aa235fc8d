/*
 * Builds the costume table from the costume rows of an AllDictionary. Each row's ids, category,
 * rarity and owner, its maximum stats, its skills and its type lists are copied into a
 * DictionaryCostume, and SetParam swaps in a copy of a prepared list.
 */
using System.Collections.Generic;
using WebClient.Struct;

/// コスチューム辞書
public class DictionaryDataCostume : DictionaryDataBase<DictionaryParamCostume, DictionaryCostume>
{
	// Start
	public void Start()
	{
		Init();
	}

	public override void SetDictionaryData(AllDictionary dic_struct)
	{
		List<DicCostume> in_list = dic_struct.costume;

		// An empty list keeps the table already loaded.
		if( in_list.Count == 0 ) return;

		param_.list_.Clear();
		foreach( DicCostume in_data in in_list )
		{
			DictionaryCostume member = new DictionaryCostume();
			// Costumes are looked up by weapon_id, which holds the costume id.
			member.weapon_id			= in_data.costume_id;
			member.parent_id			= in_data.parent_id;
			member.avatar_id_			= in_data.avatar_id;
			member.category_			= (CostumeCategory)in_data.category_id;
			member.rare					= in_data.rarity;
			member.character_id_		= in_data.character_id;
			member.can_use_magicstone	= in_data.is_stone != 0;

			member.max_param_.max_hp_			= in_data.max_hp;
			member.max_param_.attack_			= in_data.max_atk;
			member.max_param_.defense_			= in_data.max_def;
			member.max_param_.speed_			= in_data.max_agi;
			// through, critical_rate and critical are cast to float for their max parameter
			// fields; the other stats are stored as they come.
			member.max_param_.penetration_		= (float)in_data.through;
			member.max_param_.guard_rate_		= in_data.guard_rate;
			member.max_param_.critical_rate_	= (float)in_data.critical_rate;
			member.max_param_.critical_power_	= (float)in_data.critical;

			foreach( DicSkillSet set in in_data.skill_list )
			{
				// Only the first id of each skill set is kept, so skill_ gets one entry per set in
				// row order; a set with no ids fails here.
				member.skill_.Add( set.skill_id[0] );
			}
			// As for enemies, the type list holds the killer kinds.
			member.killer_kind_list_	= new List<int>( in_data.type );
			member.match_list			= new List<TypeMatchData>( in_data.type_match_list );
			member.ex_skill_			= new List<ExtraSkill>( in_data.ex_skills );
			param_.list_.Add( member );
		}
	}

	public override void SetParam(DictionaryParamCostume in_param)
	{
		param_.list_ = new List<DictionaryCostume>( in_param.list_ );
	}
}
