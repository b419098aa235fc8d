/*
 * Runs the per-wave Lua event scripts. A list of QuestEventLua entries holds them, each with its
 * own LuaScript, keyed by wave id. Each phase coroutine finds the entry, writes the screen slot
 * (wave id % 2) and the wave id into the entry's adv and scene command data, and then calls the
 * stored Lua function once per frame until it returns true. Each phase keeps its running
 * enumerator, so a repeat call stops the previous run, and end stops every phase. Entries come
 * from EntryLua or from QuestEventLuaLoadCtrl, which appends one and then calls CreateLua and
 * InitLua on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestEventLuaCtrl : LuaScriptCtrl
{
	/// <summary>
	/// A phase coroutine that is stopped before it finishes leaves its flag false.
	/// </summary>
	private bool is_make_;
	private bool is_load_;
	private bool is_init_;
	private bool is_play_;
	private bool is_end_;

	public bool is_make
	{
		get
		{
			return is_make_;
		}
	}
	public bool is_load
	{
		get
		{
			return is_load_;
		}
	}
	public bool is_init
	{
		get
		{
			return is_init_;
		}
	}
	public bool is_play
	{
		get
		{
			return is_play_;
		}
	}
	public bool is_end
	{
		get
		{
			return is_end_;
		}
	}

	/// <summary>
	/// These hold the running coroutine of each phase so it can be stopped. Each coroutine clears
	/// its own field when it completes.
	/// </summary>
	private IEnumerator makeEnumerator_ = null;
	private IEnumerator downloadEnumerator_ = null;
	private IEnumerator loadEnumerator_ = null;
	private IEnumerator initEnumerator_ = null;
	private IEnumerator playEnumerator_ = null;
	private IEnumerator endEnumerator_ = null;

	[SerializeField]
	private QuestMain quest_main_ = null;
	public QuestMain quest_main
	{
		get
		{
			return quest_main_;
		}
		set
		{
			quest_main_ = value;
		}
	}

	/// <summary>
	/// The property hands out the list itself, and QuestEventLuaLoadCtrl appends to it directly.
	/// </summary>
	private List<QuestEventLua> quest_event_lua_ = new List<QuestEventLua>();
	public List<QuestEventLua> quest_event_lua
	{
		get
		{
			return quest_event_lua_;
		}
	}

	/// <summary>
	/// Does a linear search and returns the index of the first entry whose id matches, or -1 if
	/// none matches. With duplicate ids, the earliest entry wins.
	/// </summary>
	private int getLuaID( int in_wave_id )
	{
		int play_id = -1;
		for( int i = 0; i < quest_event_lua_.Count; i++ )
		{
			QuestEventLua event_lua = quest_event_lua_[i];
			if( event_lua.id == in_wave_id )
			{
				play_id = i;
				break;
			}
		}
		return( play_id );
	}

	private IEnumerator makeCoroutine( int in_wave_id )
	{
		is_make_ = false;

		int play_id = getLuaID( in_wave_id );
		int screen_no = in_wave_id % 2;

		// The adv and scene libraries opened for this script are backed by these data objects, so
		// the screen and wave must be set before the Lua function is called.
		quest_event_lua_[play_id].adv_command_data.screen_no = screen_no;
		quest_event_lua_[play_id].scene_command_data.screen_no = screen_no;
		quest_event_lua_[play_id].scene_command_data.wave_id = in_wave_id;

		// The Lua function returns true when it is done. Polling each frame lets the script spread
		// its work over several frames.
		while( true )
		{
			bool is_make = quest_event_lua_[play_id].lua_script.CallMethod( quest_event_lua_[play_id].ref_quest_event_make );
			if( is_make == true )
			{
				break;
			}
			yield return( null );
		}

		makeEnumerator_ = null;

		is_make_ = true;
	}
	
	private IEnumerator downloadCoroutine( int in_wave_id )
	{
		is_load_ = false;

		int play_id = getLuaID( in_wave_id );
		int screen_no = in_wave_id % 2;

		quest_event_lua_[play_id].adv_command_data.screen_no = screen_no;
		quest_event_lua_[play_id].scene_command_data.screen_no = screen_no;
		quest_event_lua_[play_id].scene_command_data.wave_id = in_wave_id;

		while( true )
		{
			bool is_load = quest_event_lua_[play_id].lua_script.CallMethod( quest_event_lua_[play_id].ref_quest_event_download );
			if( is_load == true )
			{
				break;
			}
			yield return( null );
		}

		downloadEnumerator_ = null;

		is_load_ = true;
	}

	private IEnumerator loadCoroutine( int in_wave_id )
	{
		is_load_ = false;

		int play_id = getLuaID( in_wave_id );
		int screen_no = in_wave_id % 2;

		// The entry's own is_load makes the script's load step run only once per entry. A later
		// load call just sets the flags.
		if( quest_event_lua_[play_id].is_load == false )
		{
			quest_event_lua_[play_id].adv_command_data.screen_no = screen_no;
			quest_event_lua_[play_id].scene_command_data.screen_no = screen_no;
			quest_event_lua_[play_id].scene_command_data.wave_id = in_wave_id;

			while( true )
			{
				bool is_load = quest_event_lua_[play_id].lua_script.CallMethod( quest_event_lua_[play_id].ref_quest_event_load );
				if( is_load == true )
				{
					break;
				}
				yield return( null );
			}

			quest_event_lua_[play_id].is_load = true;
		}
		
		loadEnumerator_ = null;

		is_load_ = true;
	}

	private IEnumerator initCoroutine( int in_wave_id )
	{
		is_init_ = false;

		int play_id = getLuaID( in_wave_id );
		int screen_no = in_wave_id % 2;

		// The init step is guarded the same way by the entry's is_init.
		if( quest_event_lua_[play_id].is_init == false )
		{
			quest_event_lua_[play_id].adv_command_data.screen_no = screen_no;
			quest_event_lua_[play_id].scene_command_data.screen_no = screen_no;
			quest_event_lua_[play_id].scene_command_data.wave_id = in_wave_id;

			while( true )
			{
				bool is_init = quest_event_lua_[play_id].lua_script.CallMethod( quest_event_lua_[play_id].ref_quest_event_init );
				if( is_init == true )
				{
					break;
				}
				yield return( null );
			}

			quest_event_lua_[play_id].is_init = true;
		}
		
		initEnumerator_ = null;

		is_init_ = true;
	}

	/// <summary>
	/// Runs quest_event_loop until it returns true or the message controller reports a skip. It
	/// then waits for the quest menu to close before reporting done.
	/// </summary>
	private IEnumerator playCoroutine( int in_wave_id )
	{
		is_play_ = false;

		int play_id = getLuaID( in_wave_id );

		AdventureCtrl adventure_ctrl = quest_main_.adventure_ctrl;
		MessageCtrl message_ctrl = adventure_ctrl.message_ctrl;
		QuestMenu menu_button = message_ctrl.menu_button;

		int screen_no = in_wave_id % 2;
		quest_event_lua_[play_id].adv_command_data.screen_no = screen_no;
		quest_event_lua_[play_id].scene_command_data.screen_no = screen_no;
		quest_event_lua_[play_id].scene_command_data.wave_id = in_wave_id;

		while( true )
		{
			bool is_play = quest_event_lua_[play_id].lua_script.CallMethod( quest_event_lua_[play_id].ref_quest_event_loop );
			if( is_play == true )
			{
				break;
			}
			if( message_ctrl.is_skip == true )
			{
				break;
			}
			yield return( null );
		}

		// Play does not report done while the quest menu is in any state other than CLOSE.
		while( true )
		{
			if( menu_button.current_state == QuestMenu.State.CLOSE )
			{
				break;
			}
			yield return( null );
		}

		playEnumerator_ = null;

		is_play_ = true;
	}

	/// <summary>
	/// Ignores the wave and only lets one frame pass, so is_end becomes true one frame after end().
	/// </summary>
	private IEnumerator endCoroutine()
	{
		is_end_ = false;

		yield return( null );

		endEnumerator_ = null;

		is_end_ = true;
	}

	/// <summary>
	/// Loads and runs a chunk of text in the entry's script without opening libraries or storing
	/// functions. QuestEventLuaLoadCtrl uses it for quest_common.txt.
	/// </summary>
	public void CreateLua( QuestEventLua event_lua , string in_lua_text )
	{
		event_lua.lua_script.LoadLua( in_lua_text );
		event_lua.lua_script.CallLua();
	}

	/// <summary>
	/// Loads and runs the event script in the same LuaScript, so definitions from the common chunk
	/// can be used. It then opens the adv and scene libraries, stores references to the five phase
	/// functions, wires the command data to this controller and QuestMain's adventure and scene
	/// controllers, and calls the script's own init.
	/// </summary>
	public void InitLua( QuestEventLua event_lua , string in_lua_text )
	{
		event_lua.lua_script.LoadLua( in_lua_text );
		event_lua.lua_script.CallLua();

		event_lua.lua_script.OpenLibs( "adv" , event_lua.adv_command_data.OpenLib );
		event_lua.lua_script.OpenLibs( "scene" , event_lua.scene_command_data.OpenLib );		

		event_lua.ref_quest_event_make = event_lua.lua_script.StoreMethod( "quest_event_make" );
		event_lua.ref_quest_event_download = event_lua.lua_script.StoreMethod( "quest_event_download" );
		event_lua.ref_quest_event_load = event_lua.lua_script.StoreMethod( "quest_event_load" );
		event_lua.ref_quest_event_init = event_lua.lua_script.StoreMethod( "quest_event_init" );
		event_lua.ref_quest_event_loop = event_lua.lua_script.StoreMethod( "quest_event_loop" );
		event_lua.adv_command_data.lua_ctrl = this;
		event_lua.adv_command_data.adventure_ctrl = quest_main_.adventure_ctrl;
		event_lua.scene_command_data.lua_ctrl = this;
		event_lua.scene_command_data.scene_ctrl = quest_main_.scene_ctrl;
		event_lua.lua_script.InitLua();
	}

	/// <summary>
	/// Builds a complete entry from text in one step and appends it. Unlike the loader path, it
	/// uses LuaScript.CreateLua instead of Init followed by LoadLua.
	/// </summary>
	public void EntryLua( int in_id , string in_name , string in_lua )
	{
		QuestEventLua event_lua = new QuestEventLua();
		event_lua.id = in_id;
		event_lua.name = in_name;
		event_lua.lua_script = new LuaScript();
		event_lua.lua_script.CreateLua( in_lua );
		event_lua.lua_script.OpenLibs( "adv" , event_lua.adv_command_data.OpenLib );
		event_lua.lua_script.OpenLibs( "scene" , event_lua.scene_command_data.OpenLib );
		event_lua.ref_quest_event_make = event_lua.lua_script.StoreMethod( "quest_event_make" );
		event_lua.ref_quest_event_download = event_lua.lua_script.StoreMethod( "quest_event_download" );
		event_lua.ref_quest_event_load = event_lua.lua_script.StoreMethod( "quest_event_load" );
		event_lua.ref_quest_event_init = event_lua.lua_script.StoreMethod( "quest_event_init" );
		event_lua.ref_quest_event_loop = event_lua.lua_script.StoreMethod( "quest_event_loop" );
		event_lua.adv_command_data.lua_ctrl = this;
		event_lua.adv_command_data.adventure_ctrl = quest_main_.adventure_ctrl;
		event_lua.scene_command_data.lua_ctrl = this;
		event_lua.scene_command_data.scene_ctrl = quest_main_.scene_ctrl;
		event_lua.lua_script.InitLua();
		quest_event_lua_.Add( event_lua );
	}

	/// <summary>
	/// The new coroutine runs synchronously up to its first yield, so if the Lua function returns
	/// true on its first call, is_make is already true when make returns.
	/// </summary>
	public void make( int in_wave_id )
	{
		if( makeEnumerator_ != null )
		{
			StopCoroutine( makeEnumerator_ );
			makeEnumerator_ = null;
		}
		makeEnumerator_ = makeCoroutine( in_wave_id );
		StartCoroutine( makeEnumerator_ );
	}

	public void download( int in_wave_id )
	{
		if( downloadEnumerator_ != null )
		{
			StopCoroutine( downloadEnumerator_ );
			downloadEnumerator_ = null;
		}
		downloadEnumerator_ = downloadCoroutine( in_wave_id );
		StartCoroutine( downloadEnumerator_ );
	}

	public void load( int in_wave_id )
	{
		if( loadEnumerator_ != null )
		{
			StopCoroutine( loadEnumerator_ );
			loadEnumerator_ = null;
		}
		loadEnumerator_ = loadCoroutine( in_wave_id );
		StartCoroutine( loadEnumerator_ );
	}

	public void init( int in_wave_id )
	{
		if( initEnumerator_ != null )
		{
			StopCoroutine( initEnumerator_ );
			initEnumerator_ = null;
		}
		initEnumerator_ = initCoroutine( in_wave_id );
		StartCoroutine( initEnumerator_ );
	}

	public void play( int in_wave_id )
	{
		if( playEnumerator_ != null )
		{
			StopCoroutine( playEnumerator_ );
			playEnumerator_ = null;
		}
		playEnumerator_ = playCoroutine( in_wave_id );
		StartCoroutine( playEnumerator_ );
	}

	/// <summary>
	/// The end coroutine starts first, and then every other phase coroutine is stopped. in_wave_id
	/// is not passed on.
	/// </summary>
	public void end( int in_wave_id )
	{
		if( endEnumerator_ != null )
		{
			StopCoroutine( endEnumerator_ );
			endEnumerator_ = null;
		}
		endEnumerator_ = endCoroutine();
		StartCoroutine( endEnumerator_ );

		if( makeEnumerator_ != null )
		{
			StopCoroutine( makeEnumerator_ );
			makeEnumerator_ = null;
		}

		if( downloadEnumerator_ != null )
		{
			StopCoroutine( downloadEnumerator_ );
			downloadEnumerator_ = null;
		}
		
		if( loadEnumerator_ != null )
		{
			StopCoroutine( loadEnumerator_ );
			loadEnumerator_ = null;
		}
		
		if( initEnumerator_ != null )
		{
			StopCoroutine( initEnumerator_ );
			initEnumerator_ = null;
		}
		
		if( playEnumerator_ != null )
		{
			StopCoroutine( playEnumerator_ );
			playEnumerator_ = null;
		}
	}
};
