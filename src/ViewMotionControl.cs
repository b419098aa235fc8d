/*
 * Motion control whose Init calls the base Initialization with false.
 */
using UnityEngine;
using UnityChan;

public class ViewMotionControl : MotionControlBase
{
	public void Init()
	{
		Initialization (false);
	}
}
