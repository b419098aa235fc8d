/*
 * Reads a comma-separated script text and turns it into the message file, figure files and command
 * list held in Param. load and download each start a coroutine that passes a path and a name with
 * ".txt" appended to GameSystem's assets_data_load.loadText, together with one of this class's
 * callbacks. The coroutine then polls the request's is_end each frame before raising is_load. The
 * callbacks split the text on commas: loadParam fills only the file data, while loadText and
 * loadEnd also rebuild the command list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdventureData : MonoBehaviour
{
	/// <summary>
	/// A file reference taken from the script; path_ and name_ are the two tokens that follow a
	/// load keyword.
	/// </summary>
	public class FileData
	{
		public string					path_ = string.Empty;
		public string					name_ = string.Empty;
	}

	/// <summary>
	/// Everything one script yields: a single message file, plus figure files and commands, each
	/// kept in script order.
	/// </summary>
	public class Param
	{
		public FileData					message_data_ = new FileData();
		public List<FileData>			figure_data_ = new List<FileData>();
		public List<Command>			command_list_ = new List<Command>();
	}
	
	/// <summary>
	/// One script command. Each keyword fills its own mix of the three lists, so readers must index
	/// them by the layout makeCommand uses for that name.
	/// </summary>
	public class Command
	{
		public string					name_ = string.Empty;
		public List<int>				param_int_ = new List<int>();
		public List<float>				param_float_ = new List<float>();
		public List<string>				param_str_ = new List<string>();
	}
	
	/// <summary>
	/// Never reassigned within this class; loads clear and refill its lists in place, so a
	/// reference taken from param keeps seeing the updates.
	/// </summary>
	private AdventureData.Param			param_ = new AdventureData.Param();
	/// <summary>
	/// False from the start of a load coroutine until its request reports is_end; loadEnd sets it
	/// true without ever clearing it first.
	/// </summary>
	private bool						is_load_;
	private bool						is_end_;

	// Propery //

	public bool							is_load{ get{ return is_load_; } }
	public bool							is_end{ get{ return is_end_; } }

	public AdventureData.Param			param{ get{ return param_; } }

	/// <summary>
	/// Clears the figure files and commands but keeps message_data_, whose path and name survive
	/// until the next message_load token; is_end_ ends true, and nothing else in the class sets it
	/// back to false.
	/// </summary>
	public void							end()
	{
		is_end_ = false;
		param_.figure_data_.Clear();
		param_.command_list_.Clear();
		is_end_ = true;
	}

	/// <summary>
	/// Download callback: fills only the message and figure data, leaving command_list_ as the last
	/// full load left it.
	/// </summary>
	public void							loadParam( AssetsDataLoad.AssetsData in_data )
	{
		makeParam( in_data.text.Split( ',' ) );
	}

	/// <summary>
	/// Load callback: the text is split twice, and each pass (files, then commands) walks its own
	/// array.
	/// </summary>
	public void							loadText( AssetsDataLoad.AssetsData in_data )
	{
		makeParam( in_data.text.Split( ',' ) );
		makeCommand( in_data.text.Split( ',' ) );
	}

	public void							download( string file_path , string file_name )
	{
		// Returns at once; completion shows only through is_load.
		StartCoroutine( downloadCoroutine( file_path, file_name ) );
	}

	public void							load( string file_path , string file_name )
	{
		StartCoroutine( loadCoroutine( file_path, file_name ) );
	}

	/// <summary>
	/// Parses text already in hand and marks loading done immediately, without the coroutines'
	/// extra frame or polling.
	/// </summary>
	public void							loadEnd( AssetsDataLoad.AssetsParam param )
	{
		makeParam( param.text.Split( ',' ) );
		makeCommand( param.text.Split( ',' ) );
		is_load_ = true;
	}

	private IEnumerator					downloadCoroutine( string file_path , string file_name )
	{
		// Cleared first, then one frame passes before GameSystem.instance is read, so is_load
		// reads false for at least that frame.
		is_load_ = false;
		yield return null;
		GameSystem	game_system = GameSystem.instance;
		// ".txt" is appended here, so file_name must be given without an extension; for example,
		// "intro" is requested as "intro.txt".
		var			data = new AssetsDataLoad.AssetsData
		{
				path			= file_path ,
				name			= file_name + ".txt" ,
				is_platform		= false ,
				callback		= loadParam ,
			};
		StartCoroutine( game_system.assets_data_load.loadText( data ) );
		// Checks once per frame; if the loader never sets data.is_end, is_load stays false and
		// this coroutine never ends.
		while( true )
		{
			if( data.is_end == true )
			{
				break;
			}
			yield return null;
		}
		is_load_ = true;
		yield return null;
	}

	private IEnumerator					loadCoroutine( string file_path , string file_name )
	{
		// Same flow as downloadCoroutine, except that the callback also builds the command list.
		is_load_ = false;
		yield return null;
		GameSystem	game_system = GameSystem.instance;
		var			data = new AssetsDataLoad.AssetsData
		{
				path			= file_path ,
				name			= file_name + ".txt" ,
				is_platform		= false ,
				callback		= loadText ,
			};
		StartCoroutine( game_system.assets_data_load.loadText( data ) );
		while( true )
		{
			if( data.is_end == true )
			{
				break;
			}
			yield return null;
		}
		is_load_ = true;
		yield return null;
	}

	/// <summary>
	/// Scans every token. Each message_load overwrites the earlier one, so the last one wins, while
	/// each figure_load appends; for example, "figure_load,a,b,figure_load,c,d" gives two entries
	/// in that order.
	/// </summary>
	private void						makeParam( string[] in_param_str )
	{
		param_.figure_data_.Clear();
		for( int i = 0;i < in_param_str.Length;i++ )
		{
			// Tokens are compared exactly, so spaces or line breaks that Split leaves around a
			// keyword stop it from matching. A keyword among the last two tokens reads past the
			// array end and throws IndexOutOfRangeException.
			if( in_param_str[i] == "message_load" )
			{
				param_.message_data_.path_ = in_param_str[i + 1];
				param_.message_data_.name_ = in_param_str[i + 2];
			}
			if( in_param_str[i] == "figure_load" )
			{
				var			data = new FileData();
				data.path_ = in_param_str[i + 1];
				data.name_ = in_param_str[i + 2];
				param_.figure_data_.Add( data );
			}
		}
	}

	/// <summary>
	/// The index moves one token at a time, so argument tokens are tested as keywords too, and a
	/// value spelled like a keyword adds a command of its own. Unknown tokens, including
	/// message_load and figure_load, are skipped.
	/// </summary>
	private void						makeCommand( string[] in_param_str )
	{
		// Cleared first so that a reload replaces the commands instead of appending to them.
		param_.command_list_.Clear();
		for( int i = 0;i < in_param_str.Length;i++ )
		{
			if( in_param_str[i] == "wait" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				// Values go through Utility.intParse and Utility.floatParse. Every keyword needs
				// all of its value tokens after it, or the indexing throws.
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 1] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "window_open" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "window_close" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "reset_message" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "show_message" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_int_.Add( Utility.intParse( in_param_str[i + 2] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "wait_message" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "end_message" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "figure_in" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				// For "figure_in,2,0.5,1,0", param_int_ takes "2" and param_float_ takes "0.5",
				// "1" and "0", in that order.
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 2] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 3] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 4] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "figure_out" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 2] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 3] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "figure_col" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 2] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 3] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 4] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 5] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "figure_col_change" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 2] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 3] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 4] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 5] ) );
				// This trailing integer lands at param_int_[1], after the four floats that fill
				// param_float_[0..3], so list index and token position differ.
				command.param_int_.Add( Utility.intParse( in_param_str[i + 6] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "figure_flip" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_int_.Add( Utility.intParse( in_param_str[i + 2] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "figure_pos" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_int_.Add( Utility.intParse( in_param_str[i + 2] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 3] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 4] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 5] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "figure_move" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_int_.Add( Utility.intParse( in_param_str[i + 2] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 3] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 4] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 5] ) );
				// Two integers, then three floats, then one more integer: param_int_ ends with
				// three entries, the last taken from token i + 6.
				command.param_int_.Add( Utility.intParse( in_param_str[i + 6] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "figure_mouth_play" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "figure_mouth_stop" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "fade_in" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "fade_out" )
			{
				var	command = new Command();
				// Three integer tokens follow fade_out; name_ is set after them, which changes
				// only the order of assignment, not the result.
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_int_.Add( Utility.intParse( in_param_str[i + 2] ) );
				command.param_int_.Add( Utility.intParse( in_param_str[i + 3] ) );
				command.name_ = in_param_str[i];
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "fade_wait" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "camera_shake" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 2] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 3] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 4] ) );
				// Layout is one int, three floats, then another int, so the fifth token after the
				// keyword lands at param_int_[1].
				command.param_int_.Add( Utility.intParse( in_param_str[i + 5] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "camera_cross" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_int_.Add( Utility.intParse( in_param_str[i + 1] ) );
				command.param_int_.Add( Utility.intParse( in_param_str[i + 2] ) );
				command.param_float_.Add( Utility.floatParse( in_param_str[i + 3] ) );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "set_bg" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				// Stored as raw strings with no parsing; set_bg_sub below uses the same two-string
				// layout.
				command.param_str_.Add( in_param_str[i + 1] );
				command.param_str_.Add( in_param_str[i + 2] );
				param_.command_list_.Add( command );
			}
			else
			if( in_param_str[i] == "set_bg_sub" )
			{
				var	command = new Command();
				command.name_ = in_param_str[i];
				command.param_str_.Add( in_param_str[i + 1] );
				command.param_str_.Add( in_param_str[i + 2] );
				param_.command_list_.Add( command );
			}
		}
	}
}
