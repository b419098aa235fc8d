using System.Collections.Generic;
using System.Linq;

/// <summary>
/// メモリアのスキル一覧: the skills in a memoria's master slots, each at the level that the memoria
/// has raised it to (slot i unlocks at rarity i + 1), and the skills that its pair links to it.
/// </summary>
public class EquipSkillList
{
	UserEquipParam owner_;	//!< スキルの持ち主
	UserEquipParam pair_;	//!< 組になるメモリア (null: なし)

	public EquipSkillList( UserEquipParam owner ) : this( owner, null )
	{
	}

	public EquipSkillList( UserEquipParam owner, UserEquipParam pair )
	{
		owner_ = owner;
		pair_ = pair;
	}

	/// <summary> 全スロットのスキル (an empty slot holds the dummy skill) </summary>
	public List<SkillStatus> all_skills
	{
		get
		{
			DictionaryEquipBase dic = owner_.dictionary_data;
			if( dic == null )
			{
				return new List<SkillStatus>();
			}
			return dic.skill_.Select( ( id, slot ) => new SkillStatus( owner_.rare, slot + 1, id, SlotLevel( slot ), false ) ).ToList();
		}
	}

	/// <summary> ダミーを除いたスキル </summary>
	public List<SkillStatus> all_skills_but_dummy
	{
		get { return all_skills.Where( skill => skill.skill_master_id != skill.DUMMY_SKILL_ID ).ToList(); }
	}

	/// <summary>
	/// 戦闘で使うスキル: the unlocked sub skills, abilities and passive actions that the master
	/// lets the memoria's rarity use, then the skills linked by the pair.
	/// </summary>
	public List<SkillStatus> sub_skills
	{
		get
		{
			DictionaryEquipBase dic = owner_.dictionary_data;
			if( dic == null )
			{
				return new List<SkillStatus>();
			}
			var usable = new HashSet<int>( dic.GetUseSubSkillList( owner_.rare ) );
			usable.UnionWith( dic.GetUseAbilityList( owner_.rare ) );
			usable.UnionWith( dic.GetUsePassiveActionList( owner_.rare ) );
			List<SkillStatus> list = all_skills.Where( skill => skill.is_unlocked && usable.Contains( skill.skill_master_id ) ).ToList();
			list.AddRange( linked_skills );
			return list;
		}
	}

	/// <summary> 常時スキル (passive actions) of sub_skills </summary>
	public List<SkillStatus> passive_skills
	{
		get { return sub_skills.Where( skill => Seven.GetDictionaryKind_Enum( skill.skill_master_id ) == GameDefine.TYPE.ITEM_TYPE_PASSIVE_ACTION ).ToList(); }
	}

	/// <summary> 組のメモリアとのリンクで得るスキル </summary>
	List<SkillStatus> linked_skills
	{
		get
		{
			var list = new List<SkillStatus>();
			if( pair_ == null || pair_.id == 0 || owner_.id == 0 )
			{
				return list;
			}
			LinkDataAccessor.LinkData link = GameSystem.instance.data_system.dictionary_data_system.link_data.GetData( owner_.id, pair_.id );
			if( link == null )
			{
				return list;
			}
			var effects = owner_.kind_ == MemoriaKind.Weapon ? link.LinkedSkillIDs_Weapon : link.LinkedSkillIDs_Costume;
			foreach( var effect in effects )
			{
				list.Add( new SkillStatus( owner_.rare, 1, effect.value, Seven.ToSkillLevel( effect.CastedEffectType, owner_ ), true ) );
			}
			return list;
		}
	}

	int SlotLevel( int slot )
	{
		return slot < owner_.skill_level.Count ? owner_.skill_level[slot] : 1;
	}
}
