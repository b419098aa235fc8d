using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device back key (it sits beside the ButtonManager): screens and popups push what the key does while they are
/// on top and pop it when they go; only the last pushed handler runs, and only while this component is enabled.
/// </summary>
public class AndroidBackKey : MonoBehaviour
{
	private List<Action> call_back_stack_ = new List<Action>();		//!< 押された時の処理 (最後が有効)

	public void Push(Action call_back)
	{
		call_back_stack_.Add(call_back);
	}

	public void Pop()
	{
		if (call_back_stack_.Count > 0)
		{
			call_back_stack_.RemoveAt(call_back_stack_.Count - 1);
		}
	}

	/// <summary>
	/// The engine hands the device's back key to the game as Escape.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackKeyEvent();
		}
	}

	/// <summary>
	/// バックキーが押された: the last pushed handler runs; it stays pushed until its owner pops it.
	/// </summary>
	public void OnBackKeyEvent()
	{
		if (!enabled || call_back_stack_.Count == 0) return;
		call_back_stack_[call_back_stack_.Count - 1]();
	}
}
