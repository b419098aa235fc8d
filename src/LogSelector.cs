/*
 * Attribute carrying one flag, by_json, readable but settable only by its constructor.
 */
using System;
using UnityEngine;

public class LogSelector : System.Attribute
{
	public bool by_json { get; private set; }

	public LogSelector(bool by_json)
	{
		this.by_json = by_json;
	}
}
