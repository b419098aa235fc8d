/*
 * Orders UserEquipParam lists for display. RunSort builds one LINQ ordering, descending on the key
 * a SortType picks: rarity, level, or a stat computed per item through CalculatedEquipParam in
 * Rack mode. It then adds rarity and level tie-breakers for the stat sorts, and id then
 * instance_id ascending for all of them. SortForTutorial filters and reorders a list to the
 * character or weapon order held by the tutorial system.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

//======================
// ソート
//======================
//記憶の欠片管理で使用
public class MenuMemoriaSort
{
	/// <summary>
	/// Returns a new list and leaves in_list in its given order; an unknown sort type yields an
	/// unsorted copy.
	/// </summary>
	public List<UserEquipParam> RunSort( List<UserEquipParam> in_list, SortType sort_type_ )
	{
		IOrderedEnumerable<UserEquipParam> order_result = null;

		// 降順
		switch( sort_type_ )
		{
		// レア度 > Lv
			case SortType.Rare:
				order_result = in_list.OrderByDescending( eq => eq.rare ).ThenByDescending( eq => eq.level );
				break;
		
		// Lv > レア度
			case SortType.Lv:
				order_result = in_list.OrderByDescending( eq => eq.level ).ThenByDescending( eq => eq.rare );
				break;
		
		// HP
			case SortType.HP:
				order_result = in_list.OrderByDescending( eq => {
					CalculatedEquipParam status = new CalculatedEquipParam(eq, CalculatedEquipParam.CalculationType.Rack);
					return status.hp;
				} );
				break;
		
		// 攻撃
			case SortType.Atk:
				order_result = in_list.OrderByDescending( eq => {
					CalculatedEquipParam status = new CalculatedEquipParam(eq, CalculatedEquipParam.CalculationType.Rack);
					return status.attack;
				} );
				break;
		
		// 防御
			case SortType.Def:
				order_result = in_list.OrderByDescending( eq => {
					CalculatedEquipParam status = new CalculatedEquipParam(eq, CalculatedEquipParam.CalculationType.Rack);
					return status.defence;
				} );
				break;
		
		// スピード
			case SortType.Spd:
				order_result = in_list.OrderByDescending( eq => {
					CalculatedEquipParam status = new CalculatedEquipParam(eq, CalculatedEquipParam.CalculationType.Rack);
					return status.speed;
				} );
				break;
		
		// クリティカル確率
			case SortType.CriticalRate:
				order_result = in_list.OrderByDescending( eq => {
					CalculatedEquipParam status = new CalculatedEquipParam(eq, CalculatedEquipParam.CalculationType.Rack);
					return status.critical_rate;
				} );
				break;
		
		// クリティカルダメージ
			case SortType.CriticalPower:
				order_result = in_list.OrderByDescending( eq => {
					CalculatedEquipParam status = new CalculatedEquipParam(eq, CalculatedEquipParam.CalculationType.Rack);
					return status.critical_power;
				} );
				break;
		
		// ここにはこない
			default:
				Debug.LogError("Unknown sort type");
				var return_list = new List<UserEquipParam>(in_list);
				return return_list;

		}

		// ここまで上の switch でソートされていたので、処理を分ける必要がなくなる
		switch( sort_type_ )
		{
			case SortType.Rare:
			case SortType.Lv:
				break;
			default:
				// Stat ties fall to higher rarity, then higher level; e.g. two items with 500 hp
				// and rarity 4 are ordered by level.
				order_result = order_result.ThenByDescending(eq => eq.rare);
				order_result = order_result.ThenByDescending(eq => eq.level);
				break;
		}
		// 共通感
		order_result = order_result.ThenBy(eq => eq.id);
		// id and instance_id ascending fix the order even between two copies of the same item.
		order_result = order_result.ThenBy(eq => eq.instance_id);

		// Listに戻す
		var result_list = order_result.ToList();
		return result_list;
	}

	/// <summary>
	/// Comparison helper: negative when x.id is smaller, e.g. ids 3 and 7 give -4, so x sorts
	/// first.
	/// </summary>
	protected int SortByID(UserEquipParam x, UserEquipParam y){

		return x.id - y.id;
	}

	private List<UserEquipParam> SortForTutorial(List<UserEquipParam> in_list)
	{
		// The first element's kind decides the branch for the whole list, so in_list must hold at
		// least one item.
		if (in_list[0].kind_ == MemoriaKind.Costume)
		{
			List<int> sort_order = GameSystem.instance.tutorial_system.force_party_sort_character;
			if (sort_order == null) return in_list;
			// Keeps only costumes whose short character id appears in sort_order, ordered by its
			// index; e.g. with order [5, 2], character 5 comes before character 2.
			var result = in_list.Where(costume => sort_order.Contains(costume.GetCharacterId_Short())).OrderBy(costume => sort_order.IndexOf(costume.GetCharacterId_Short())).ToList();
			// More results than order entries means a character has several costumes; GroupBy
			// keeps the first of each in the sorted order.
			if (result.Count > sort_order.Count)
			{
				return result.GroupBy(equip => equip.GetCharacterId_Short())
					.Select(grouped => grouped.First()).ToList();
			}
			return result;
		}
		else
		{
			Dictionary<Weapon, int> sort_order = GameSystem.instance.tutorial_system.force_party_sort_weapon;
			if (sort_order == null) return in_list;
			Func<UserEquipParam, Weapon> weapon_kind = equip => (GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary(equip.id).weapon_kind);
			var filtered_list = in_list.Where(equip => sort_order.Keys.Contains(weapon_kind(equip)));
			// filtered_list is a deferred query, so the filter runs once for Count() and again for
			// the result.
			if (filtered_list.Count() > sort_order.Count)
			{
				return filtered_list.GroupBy(equip => weapon_kind(equip)).Select(grouped => grouped.First()).OrderBy(equip => sort_order[weapon_kind(equip)]).ToList();
			}
			return filtered_list.OrderBy(equip => sort_order[weapon_kind(equip)]).ToList();
		}
	}
}
