/*
 * Base filter popup whose RunFilter copies the input list unchanged into a reused result list, so
 * subclasses can override it with real filtering. UpDateList plays a sound and then calls
 * push_call_back_ so the owner can re-run the filter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Text = UnityEngine.UI.Text;
using WebClient.Struct;

public class MenuFilterPopup : MonoBehaviour 
{
	public Action push_call_back_ = null;

	///	<summary>もしもの時の初期リスト</summary>
	protected List<UserEquipParam> default_list_ = new List<UserEquipParam>();

	///	<summary>フィルター後にかえすリスト</summary>
	protected List<UserEquipParam> filter_list_ = new List<UserEquipParam>();
	
	///	<summary>フィルター後に返すリストの更新</summary>
	///	<param name="in_list">入力リスト</param>
	///	<returns>フィルター後リスト</returns>
	public virtual List<UserEquipParam> RunFilter(List<UserEquipParam> in_list)
	{
		// filter_list_ is cleared and refilled on each call and the same list is returned, so a
		// caller that keeps an earlier result sees it replaced.
		filter_list_.Clear ();
		foreach(UserEquipParam param in in_list)
		{
			filter_list_.Add (param);
		}
		return filter_list_;
	}
	
	///	<summary>リストを再セットしてcallBack</summary>
	public void UpDateList()
	{
		GameSystem.instance.sound_ctrl.PlaySE ("se_co_0001");
		if(push_call_back_ != null)
			push_call_back_();
	}
}
