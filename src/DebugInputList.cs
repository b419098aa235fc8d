/*
 * Keeps debug inputs in groups by tag. Each TagInput holds status choices, the selected status,
 * flags and their callbacks. GetTag creates a tag the first time it is named, so every getter and
 * setter also registers the tag it is given. SetTag marks the tag on show. DeleteTag drops the tag
 * with all its entries, and clears the shown tag when it was that one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デバッグ入力の一覧: named statuses and flags grouped by tag, with callbacks on change.
/// </summary>
public class DebugInputList : MonoBehaviour
{
	/// <summary>
	/// 一つのタグの入力
	/// </summary>
	class TagInput
	{
		public Dictionary<string, List<string>>		status_list		= new Dictionary<string, List<string>>();	//!< 選択肢
		public Dictionary<string, string>			status			= new Dictionary<string, string>();			//!< 選択中
		public Dictionary<string, bool>				flag			= new Dictionary<string, bool>();
		public Dictionary<string, Action<string>>	status_callback	= new Dictionary<string, Action<string>>();
		public Dictionary<string, Action<bool>>		flag_callback	= new Dictionary<string, Action<bool>>();
	}

	/// <summary>
	/// Maps a tag name to its inputs. GetTag fills it as tags are first used.
	/// </summary>
	Dictionary<string, TagInput> tag_list_	= new Dictionary<string, TagInput>();
	string current_tag_						= string.Empty;	//!< 表示中のタグ

	TagInput GetTag( string tag )
	{
		if( !tag_list_.ContainsKey( tag ) )
		{
			tag_list_.Add( tag, new TagInput() );
		}
		return tag_list_[tag];
	}

	public void SetTag( string tag )
	{
		current_tag_ = tag;
		GetTag( tag );
	}

	public void DeleteTag( string tag )
	{
		tag_list_.Remove( tag );
		if( current_tag_ == tag )
		{
			current_tag_ = string.Empty;
		}
	}

	/// <summary> 選択肢を足す (the first becomes the selected one) </summary>
	public void AddDebugStatus( string tag, string name, string value )
	{
		TagInput input = GetTag( tag );
		if( !input.status_list.ContainsKey( name ) )
		{
			input.status_list.Add( name, new List<string>() );
		}
		// Values are appended in order, and a value added twice is kept twice.
		input.status_list[name].Add( value );
		// Only the first value added for a name becomes the selected one. For example, adding A
		// and then B leaves A selected.
		if( !input.status.ContainsKey( name ) )
		{
			input.status.Add( name, value );
		}
	}

	public void ClearDebugStatus( string tag, string name )
	{
		TagInput input = GetTag( tag );
		input.status_list.Remove( name );
		input.status.Remove( name );
	}

	public string GetDebugStatus( string tag, string name )
	{
		TagInput input = GetTag( tag );
		// An unknown name returns string.Empty instead of throwing.
		return input.status.ContainsKey( name ) ? input.status[name] : string.Empty;
	}

	public bool GetDebugFlag( string tag, string name )
	{
		TagInput input = GetTag( tag );
		// A flag that was never set reads as false.
		return input.flag.ContainsKey( name ) && input.flag[name];
	}

	public void SetCallBackDebugFlag( string tag, string name, Action<bool> call_back )
	{
		// Assigning through the indexer replaces any earlier callback for the name.
		GetTag( tag ).flag_callback[name] = call_back;
	}

	public void SetCallBackDebugStatus( string tag, string name, Action<string> call_back )
	{
		GetTag( tag ).status_callback[name] = call_back;
	}
}
