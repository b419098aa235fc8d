/*
 * Holds catalogue data for equipment: a base record with id, rarity, names and text, and a derived
 * record that adds skill ids, type matches and maximum stats. Both copy constructors and Clone
 * produce copies; the derived copy builds new lists and clones max_param_. The three GetUse
 * methods scan the first rare_rate skill ids and keep those whose GetMasterGroup value matches
 * their group. GetParam turns max_param_ into level- and rarity-scaled stats through
 * GetParamValue.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleParam;

// 図鑑データ

[System.Serializable]
public class DictionaryAvatarBase
{
	public int weapon_id;
	public int rare;
	public string equip_name = string.Empty;
	public string icon_name = string.Empty;
	public string flavor_text = string.Empty;

	public DictionaryAvatarBase() {}
	public DictionaryAvatarBase( DictionaryAvatarBase in_data )
	{
		weapon_id = in_data.weapon_id;
		rare = in_data.rare;
		equip_name = in_data.equip_name;
		icon_name = in_data.icon_name;
		flavor_text = in_data.flavor_text;
	}

	/// <summary>
	/// Virtual so a DictionaryEquipBase held as the base type still clones as its own type.
	/// </summary>
	public virtual object Clone()
	{
		DictionaryAvatarBase ret = new DictionaryAvatarBase();
		ret.weapon_id = this.weapon_id;
		ret.rare = this.rare;
		ret.equip_name = this.equip_name;
		ret.icon_name = this.icon_name;
		ret.flavor_text = this.flavor_text;
		return ret;
	}
}

[System.Serializable]
public class DictionaryEquipBase : DictionaryAvatarBase
{
	public int growth_id;
	public int parent_id;
	public List<int> skill_ = new List<int>();
	[SerializeField]
	public List<EarnSkillData> earn_skills_by_rarity_ = new List<EarnSkillData>();
	public List<int> killer_kind_list_ = new List<int>();
	public List<WebClient.Struct.ExtraSkill> ex_skill_ = new List<WebClient.Struct.ExtraSkill>();
	public List<WebClient.Struct.TypeMatchData> match_list = new List<WebClient.Struct.TypeMatchData>();
	public bool can_use_magicstone;
	public ParamBase max_param_ = new ParamBase();

	public DictionaryEquipBase() {}
	public DictionaryEquipBase( DictionaryEquipBase in_data ) : base( in_data )
	{
		growth_id = in_data.growth_id;
		parent_id = in_data.parent_id;
		can_use_magicstone = in_data.can_use_magicstone;
		// Lists are rebuilt so adding or removing entries on the copy leaves the source's lists
		// unchanged.
		skill_ = new List<int>( in_data.skill_ );
		earn_skills_by_rarity_ = new List<EarnSkillData>( in_data.earn_skills_by_rarity_ );
		match_list = new List<WebClient.Struct.TypeMatchData>( in_data.match_list );
		ex_skill_ = new List<WebClient.Struct.ExtraSkill>( in_data.ex_skill_ );
		killer_kind_list_ = new List<int>( in_data.killer_kind_list_ );
		max_param_ = in_data.max_param_.Clone() as ParamBase;
	}

	public override object Clone()
	{
		DictionaryEquipBase ret = new DictionaryEquipBase( this );
		return ret;
	}

	// サポート装備としてのスキルリストを取得
	public List<int> GetUseSubSkillList( int rare_rate )
	{
		List<int> list = new List<int>();

		// Only the first rare_rate slots are read, stopping early if skill_ is shorter; zero or
		// negative rare_rate gives an empty list.
		for ( int i = 0; i < rare_rate; i ++ )
		{
			if( this.skill_.Count - 1 < i ){ break; }
			
			int skill_id = this.skill_ [ i ];
			// Keeps ids from 80000000 to 89999999 but skips those ending in 00, so 80000105 is
			// kept and 80000100 is not.
			if ( GetMasterGroup( skill_id ) != 8 ){ continue; }
			if ( (skill_id % 100) == 0 ){ continue; }

			list.Add( skill_id );
		}
		return list;
	}

	// 魔法使い装備としてのスキルリストを取得
	public List<int> GetUsePassiveActionList( int rare_rate )
	{
		List<int> list = new List<int>();

		for ( int i = 0; i < rare_rate; i ++ )
		{
			if( this.skill_.Count - 1 < i ){ break; }
			
			int skill_id = this.skill_ [ i ];
			// Group 26 means ids from 260000000 to 269999999; the bare 260000000 itself is
			// skipped.
			if ( GetMasterGroup( skill_id ) != 26 ){ continue; }
			if ( (skill_id - 260000000) == 0 ){ continue; }

			list.Add( skill_id );
		}
		return list;
	}

	// アビリティ装備としてのスキルリストを取得
	public List<int> GetUseAbilityList( int rare_rate )
	{
		List<int> list = new List<int>();

		for ( int i = 0; i < rare_rate; i ++ )
		{
			if( this.skill_.Count - 1 < i ){ break; }
			
			int skill_id = this.skill_ [ i ];
			// Group 5 means ids from 50000000 to 59999999; the bare 50000000 is skipped.
			if ( GetMasterGroup( skill_id ) != 5 ){ continue; }			
			if ( (skill_id - 50000000) == 0 ){ continue; }
			if ( skill_id >= 80000000 ){ continue; }

			list.Add( skill_id );
		}
		return list;
	}

	// マスターグループを取得
	public int GetMasterGroup( int id )
	{
		// Seven integer divisions by 10 equal id / 10000000 truncated toward zero: 260000012 gives
		// 26, and any id below 10000000 gives 0.
		for( int i = 0; i < 7; i ++ )
		{
			id /= 10;
		}
		return id;
	}

	public EquipmentParam GetParam( int lv, int rare, int max_lv = 100 )
	{
		EquipmentParam param = new EquipmentParam();
		// Only HP, attack and defense scale with level and rarity; the other stats are copied
		// unchanged from max_param_.
		param.max_hp_ 			= GetParamValue( this.max_param_.max_hp_, lv, rare, max_lv );
		param.attack_ 			= GetParamValue( this.max_param_.attack_, lv, rare, max_lv );
		param.defense_			= GetParamValue( this.max_param_.defense_, lv, rare, max_lv );
		param.speed_			= this.max_param_.speed_;
		param.penetration_		= this.max_param_.penetration_;
		param.guard_rate_		= this.max_param_.guard_rate_;
		param.critical_power_	= this.max_param_.critical_power_;
		param.critical_rate_	= this.max_param_.critical_rate_;
		return param;
	}

	private int GetParamValue( int max_param, int lv, int rare_num, int max_lv )
	{
		int min_param_ratio = 5;	// 最小値が最大値の何分の一か
		// Percentage multiplier: rarity 1 gives 2 + 1.8 + 17.2 = 21, rarity 5 gives 50 + 9 + 17.2
		// = 76.2.
		float rare_ratio 	= ( 2f * rare_num * rare_num ) + ( 1.8f * rare_num ) + 17.2f;
		// Integer division happens before the float conversion, so a max of 1003 gives 200.
		float min_param		= max_param / min_param_ratio;
		// Linear from min_param at level 0 to max_param at max_lv, then scaled; max 1000, level
		// 50, max_lv 100, rarity 5 gives (200 + 400) * 0.762 = 457.2.
		float param			= ( min_param + ( ( max_param - min_param ) / max_lv  * lv ) ) * ( rare_ratio / 100f );
		// The cast truncates toward zero, so 457.2 becomes 457.
		return (int)param;
	}
}
