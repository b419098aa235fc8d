using System.Collections.Generic;

/// <summary>
/// メモリアが持つスキルの状態: which skill, at which level, and whether the memoria's rarity has
/// unlocked it.
/// </summary>
public class SkillStatus
{
	public int	rarity			= 0;	//!< 持ち主のレアリティ
	public int	unlock_rarity	= 0;	//!< 解放されるレアリティ
	public int	skill_master_id	= 0;	//!< スキルID
	public int	skill_level		= 0;	//!< スキルレベル
	public bool	is_link_skill	= false;	//!< リンクスキルか

	/// <summary>
	/// レベルによる成長値, one entry for every GameDefine.MASTER_SKILL_GROWTH; none grown here.
	/// </summary>
	public Dictionary<GameDefine.MASTER_SKILL_GROWTH, int> growth_data = new Dictionary<GameDefine.MASTER_SKILL_GROWTH, int>();

	public SkillStatus( int in_rarity, int in_unlock_rarity, int in_skill_master_id, int in_skill_level, bool in_is_link_skill )
	{
		rarity			= in_rarity;
		unlock_rarity	= in_unlock_rarity;
		skill_master_id	= in_skill_master_id;
		skill_level		= in_skill_level;
		is_link_skill	= in_is_link_skill;
		foreach( GameDefine.MASTER_SKILL_GROWTH growth in System.Enum.GetValues( typeof( GameDefine.MASTER_SKILL_GROWTH ) ) )
		{
			growth_data[ growth ] = 0;
		}
	}

	/// <summary> 解放されているか </summary>
	public bool is_unlocked
	{
		get { return rarity >= unlock_rarity; }
	}

	/// <summary> スキル名 </summary>
	public string skill_name
	{
		get { return Seven.GetName( skill_master_id ); }
	}

	/// <summary> 存在しないスキルのID </summary>
	public int DUMMY_SKILL_ID
	{
		get { return GameSystem.instance.data_system.dictionary_data_system.DUMMY_SKILL_ID; }
	}

	/// <summary> 待機時間 (a skill with a motion has one; others 0) </summary>
	public int base_wait_time
	{
		get
		{
			if( Seven.GetDictionaryKind_Enum( skill_master_id ) != GameDefine.TYPE.ITEM_TYPE_SUBSKILL )
			{
				return 0;
			}
			MotionAttackData data = GameSystem.instance.data_system.dictionary_data_system.GetMotionAttackData( skill_master_id );
			return data == null ? 0 : data.skill_wait_time;
		}
	}

	/// <summary> レベルで短くなった待機時間 </summary>
	public int grown_wait_time
	{
		get { return System.Math.Max( 0, base_wait_time - growth_data[ GameDefine.MASTER_SKILL_GROWTH.SKILL_GROWTH_COMMAND_WAIT ] ); }
	}
}
