/*
 * Orders SummonData lists for display, descending. Rare sorts by summon_id, Lv by limit_break, and
 * any other SortType by the summon's rarity from the dictionary data. A new list is returned and
 * in_list keeps its order.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using WebClient.Struct;

//======================
// ソート
//======================
public class MenuSummonSort
{
    //召喚数所持アイテムをソートする機能
    public List<SummonData> RunSort(List<SummonData> in_list, SortType sort_type_)
    {
        // When sort_type_ selects no order, the result below falls back to rarity
        // descending.
        IOrderedEnumerable<SummonData> order_result = null;

        switch (sort_type_)
        {
            case SortType.Rare:
                order_result = in_list.OrderByDescending(eq => eq.summon_id).ThenByDescending(eq => eq.summon_id);
                break;

            case SortType.Lv:
                order_result = in_list.OrderByDescending(eq => eq.limit_break).ThenByDescending(eq => eq.limit_break);
                break;
        }

        // レア度順
        if (order_result == null)
        {
            // No tie-breaker beyond rarity is applied, so equal rarities keep in_list's relative
            // order, since OrderByDescending is stable.
            order_result = in_list.OrderByDescending(eq => GameSystem.instance.data_system.dictionary_data_system.GetSummonDictionary(eq.summon_id).rarity)
                .ThenByDescending(eq => GameSystem.instance.data_system.dictionary_data_system.GetSummonDictionary(eq.summon_id).rarity);
        }

        // Listに戻す
        var result_list = order_result.ToList();
        return result_list;
    }

    /// <summary>
    /// Compares UserEquipParam ids, not SummonData: e.g. ids 9 and 4 give 5, so y sorts first.
    /// </summary>
    protected int SortByID(UserEquipParam x, UserEquipParam y)
    {

        return x.id - y.id;
    }
}
