/*
 * Weapon entry that adds kind, element and killer power rates to the fields of
 * DictionaryEquipBase.
 */
using System;
using System.Collections.Generic;

/// 武器辞書データ
[Serializable]
public class DictionaryWeapon : DictionaryEquipBase
{
	public Weapon		weapon_kind		= Weapon.Katana;		//!< 武器種
	public Attribute	attribute;								//!< 属性
	public List<int>	killer_rate_	= new List<int>();		//!< 特効威力(killer_kind_list_と同じ並び)
}
