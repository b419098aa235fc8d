/*
 * Spawns one information object per tab controller from the pool, and shows only the one that
 * matches the tapped tab, starting with tab 0 in Start.
 */
using UnityEngine;
using System.Collections.Generic;



public class TabManager:MonoBehaviour
{
	[SerializeField]
	protected string spawn_tag_;
	[SerializeField]
	protected List<TabController> tab_controller_;
	protected List<GameObject> information_object_list_ = new List<GameObject>();
	[SerializeField]
	private List<GameObject> information_;
	[SerializeField]
	private Transform information_parent_;
	
	protected virtual void Start ()
	{
		InitTab();
		OnTapButton(0);
	}

	/// <summary>
	/// Pairs the nth controller with the nth entry of information_, so that list needs at least as
	/// many entries as there are controllers. Each object starts inactive, and its controller gets
	/// index n and OnTapButton as its tap callback.
	/// </summary>
	protected virtual void InitTab()
	{
		var pool_system = GameSystem.instance.pool_system;
		var next_index = 0;
		Transform information = null;
		foreach(var controller in tab_controller_)
		{
			information 
				= pool_system.Spawn(
					spawn_tag_, 
					information_[next_index].transform, 
					Vector3.zero, 
					Quaternion.identity, 
					null);
			// Without information_parent_ the object keeps the placement that Spawn gave it with a
			// null parent.
			if(information_parent_ != null)
				information.parent = information_parent_;
			information.localPosition = Vector3.zero;
			information.localScale = Vector3.one;
			information.gameObject.SetActive(false);		
			information_object_list_.Add(information.gameObject);
			controller.tab_index_ = next_index;
			controller.callback_tap = OnTapButton;
			next_index++;
		}
	}
	
	/// <summary>
	/// Activates the object whose controller's tab_index_ equals button_index and deactivates the
	/// others. An index that matches no controller hides them all.
	/// </summary>
	protected virtual void OnTapButton(int button_index)
	{
		var list_index = 0;
		foreach(var controller in tab_controller_)
		{
			if(controller.tab_index_ == button_index)
			{
				information_object_list_[list_index].SetActive(true);
			}
			else
			{
				information_object_list_[list_index].SetActive(false);
			}
			list_index++;
		}
		
	}
}
