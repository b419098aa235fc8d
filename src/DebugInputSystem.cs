using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デバッグ入力: named debug flags and statuses that the debug screens set, each with the callback
/// that a system registered to hear of its change. Nothing set means no debug behaviour.
/// </summary>
public class DebugInputSystem : MonoBehaviour
{
	const string STATUS_NONE = "NONE";	//!< 選択されていないステータス

	Dictionary<string, bool>			flag_				= new Dictionary<string, bool>();
	Dictionary<string, Action<bool>>	flag_callback_		= new Dictionary<string, Action<bool>>();
	Dictionary<string, Action<string>>	status_callback_	= new Dictionary<string, Action<string>>();

	public bool GetDebugFlag( string name )
	{
		bool value;
		return flag_.TryGetValue( name, out value ) && value;
	}

	public void SetDebugFlag( string name, bool value )
	{
		flag_[name] = value;
		Action<bool> call_back;
		if( flag_callback_.TryGetValue( name, out call_back ) && call_back != null )
		{
			call_back( value );
		}
	}

	public void SetCallBackDebugFlag( string name, Action<bool> call_back )
	{
		flag_callback_[name] = call_back;
	}

	public void DeleteDebugFlag( string name )
	{
		flag_.Remove( name );
		flag_callback_.Remove( name );
	}

	/// <summary> No debug screen chooses a status here, so every status is unselected. </summary>
	public string GetDebugStatus( string name )
	{
		return STATUS_NONE;
	}

	public void SetCallBackDebugStatus( string name, Action<string> call_back )
	{
		status_callback_[name] = call_back;
	}

	public void DeleteDebugStatus( string name )
	{
		status_callback_.Remove( name );
	}
}
