using System;
using System.Collections.Generic;

/// アビリティ辞書データ
[Serializable]
public class DictionaryAbility
{
	public int					id				= 0;						//!< アビリティID
	public int					place			= 0;						//!< 発動場所
	public List<TriggerData>	trigger			= new List<TriggerData>();	//!< 発動条件
	public List<AbilityData>	ability_list	= new List<AbilityData>();	//!< 効果
	public List<int>			target_list		= new List<int>();			//!< 対象
	public string				icon_type		= string.Empty;				//!< アイコン
	public bool					is_leader_skill	= false;					//!< リーダースキルか
	public int					max_level		= 5;						//!< 最大レベル

	/// <summary>
	/// Triggers are copied one by one, as a character's copy changes their type and counts; the
	/// effects are shared.
	/// </summary>
	public DictionaryAbility Clone()
	{
		DictionaryAbility ret = (DictionaryAbility)MemberwiseClone();
		ret.trigger = trigger.ConvertAll( _t => new TriggerData { type = _t.type, value = _t.value } );
		ret.ability_list = new List<AbilityData>( ability_list );
		ret.target_list = new List<int>( target_list );
		return ret;
	}
}
