/*
 * PropertyAttribute that keeps the callback names given to its constructor.
 */
using UnityEngine;

public class ObserveAttribute : PropertyAttribute
{
	public string[] callbackNames;

	public ObserveAttribute(params string[] callbackNames)
	{
		this.callbackNames = callbackNames;
		
		
	}
}
