using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 連携攻撃のモーション演出: the main attacker's and the others', by weapon kind
/// </summary>
public class UnisonAttackMotionParamObj : ScriptableObject
{
	public List<UnisonAttackMotionParam> main_list_	= new List<UnisonAttackMotionParam>();	//!< 主役
	public List<UnisonAttackMotionParam> sub_list_	= new List<UnisonAttackMotionParam>();	//!< その他

	public Dictionary<Weapon, UnisonAttackMotionParam> main_unionattackmotionparam_dic_	= new Dictionary<Weapon, UnisonAttackMotionParam>();
	public Dictionary<Weapon, UnisonAttackMotionParam> sub_unionattackmotionparam_dic_	= new Dictionary<Weapon, UnisonAttackMotionParam>();

	/// <summary>
	/// Keys both lists by weapon kind; a later entry of a kind replaces an earlier one.
	/// </summary>
	public void InitDictionary()
	{
		main_unionattackmotionparam_dic_.Clear();
		sub_unionattackmotionparam_dic_.Clear();
		foreach (var param in main_list_) main_unionattackmotionparam_dic_[param.weapon_kind] = param;
		foreach (var param in sub_list_) sub_unionattackmotionparam_dic_[param.weapon_kind] = param;
	}
}
