using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ウインドウのステータス表示: the labels that a detail window fills, in order name, HP, attack,
/// defense, speed, critical rate and critical power.
/// </summary>
public abstract class WindowDataStatus : MonoBehaviour
{
	[SerializeField]
	protected List<UILabel> status_list_ = new List<UILabel>();	//!< ステータスのラベル

	protected abstract BattleParam.EquipmentParam GetStatus();
}
