/*
 * Keeps two groups of tappable units, each with at most one active unit at a time, and reports the
 * pair once both groups have one. Init runs from Start and points every unit's callback at
 * PrimaryPushUnit or SecondaryPushUnit. Each push updates its own group, and CheckUnit then
 * decides whether to fire call_back_.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuSelectUnitManager : MonoBehaviour {
	
	/// <summary>最終決定のコールバック.</summary>
	public MenuSelectCallBack call_back_;
	/// <summary>第一項目のタップユニットのリスト.</summary>
	[SerializeField] protected List<MenuSelectUnit> primary_unit_list_ = new List<MenuSelectUnit>();
	/// <summary>第二項目のタップユニットのリスト.</summary>
	[SerializeField] protected List<MenuSelectUnit> secondary_unit_list_ = new List<MenuSelectUnit>();
	
	/// <summary>初期化.</summary>
	public virtual void Init() {
		foreach (MenuSelectUnit unit in primary_unit_list_) {
			unit.SetCallBack(new SelectUnitCallBack(this.PrimaryPushUnit));
		}
		
		foreach (MenuSelectUnit unit in secondary_unit_list_) {
			unit.SetCallBack(new SelectUnitCallBack(this.SecondaryPushUnit));
		}
	}
    
	/// <summary>
	/// Deactivates every primary unit without running CheckUnit, so no callback follows.
	/// </summary>
	public void ReleasePrimaryUnitActive(){
	    	foreach (MenuSelectUnit unit in primary_unit_list_) {
			unit.SetActive(false);
		}
	}

	public void ReleaseSecondaryUnitActive(){
	    	foreach (MenuSelectUnit unit in secondary_unit_list_) {
			unit.SetActive(false);
		}
	}

	/// <summary>タップイベント.</summary>
	/// <param name="tap_unit">タップされたユニット.</param>
	public virtual void PrimaryPushUnit(MenuSelectUnit tap_unit) {
		// Only the tapped unit stays active; every other unit in the group, including one selected
		// earlier, is turned off.
		foreach (MenuSelectUnit unit in primary_unit_list_) {
			if (unit == tap_unit)
				unit.SetActive(true);
			else
				unit.SetActive(false);
		}
		
		CheckUnit();
	}
	
	/// <summary>タップイベント.</summary>
	/// <param name="tap_unit">タップされたユニット.</param>
	public virtual void SecondaryPushUnit(MenuSelectUnit tap_unit) {
		foreach (MenuSelectUnit unit in secondary_unit_list_) {
			if (unit == tap_unit)
				unit.SetActive(true);
			else
				unit.SetActive(false);
		}
		
		CheckUnit();
	}
	
	/// <summary>アクティブユニットが更新された時の処理.</summary>
	protected void CheckUnit() {
		// Takes the first active primary and the first active secondary in list order. If either
		// group has no active unit, nothing happens.
		foreach (MenuSelectUnit pri_unit in primary_unit_list_) {
			if (pri_unit.active) {
				foreach (MenuSelectUnit sec_unit in secondary_unit_list_) {
					if (sec_unit.active) {
						SelectUnit(pri_unit.gameObject, sec_unit.gameObject);
						return;
					}
				}
			}
		}
	}
	
	/// <summary>選択。.</summary>
	/// <param name="primary">第一ユニット.</param>
	/// <param name="secondary">第二ユニット.</param>
	protected virtual void SelectUnit(GameObject primary, GameObject secondary) {
		// Nothing is reported when no callback is set.
		if (call_back_ != null) {
			call_back_(primary, secondary);
		}
	}
	
	/// <summary>開始.</summary>
	protected virtual void Start () {
		Init();
	}
}
