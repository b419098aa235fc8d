/*
 * Yields the first monthly bonus entry, or the default for an empty list, which the controller
 * treats as a skip.
 */
using WebClient.Struct;
using System.Linq;
using UnityEngine;

/// <summary>
/// 月次ログインボーナスデータ表示するためのデータ
/// </summary>
public static class MonthlyLoginBonusDataFacade
{
	public static LoginbonusData Source { get { return GameSystem.instance.data_system.data_param.LoginbonusMonthlyData.FirstOrDefault(); } }
}
