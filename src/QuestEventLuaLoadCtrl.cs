/*
 * Fetches quest event Lua text through AssetsDataLoad. load creates a QuestEventLua entry for the
 * wave and appends it to QuestEventLuaCtrl's list at once. It then starts loading quest_common.txt
 * and the event script together, and their callbacks pass the text to CreateLua and InitLua on
 * that entry. Completion is found by polling each AssetsData.is_end every frame, and download and
 * load share the is_end flag.
 */
using System.Collections;
using UnityEngine;

public class QuestEventLuaLoadCtrl : MonoBehaviour
{
	/// <summary>
	/// Carries the target entry and wave id through AssetsData.argument, so the shared callbacks
	/// know which entry to fill.
	/// </summary>
	public class Argument : AssetsDataLoad.AssetsArgument
	{
		public QuestEventLua lua = null;

		public int id = -1;
	};

	private bool is_end_ = false;

	public bool is_end
	{
		get
		{
			return is_end_;
		}
	}

	[SerializeField]
	QuestEventLuaCtrl event_lua_ = null;

	/// <summary>
	/// Fetches the event text from data/quest/event/ with a null callback, so the text is not
	/// passed to any Lua entry here.
	/// </summary>
	private IEnumerator downloadCoroutine(
		  string in_lua_name
		, int in_wave_id
		)
	{
		is_end_ = false;

		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;

		{		
			AssetsDataLoad.AssetsData[] data_list = new AssetsDataLoad.AssetsData[]
			{
				new AssetsDataLoad.AssetsData{ path = "data/quest/event/" , name = in_lua_name + ".txt" , is_platform = false , callback = null },
			};
			for( int i = 0; i < data_list.Length; i++ )
			{
				AssetsDataLoad.AssetsData data = data_list[i];
				// All loads are started together instead of one after another.
				StartCoroutine( assets_data_load.loadText( data ) );
			}

			// One frame passes before polling, so the started loads have run at least to their
			// first yield.
			yield return( null );

			// The loop ends only when every entry in data_list reports is_end, and it checks again
			// once per frame.
			while( true )
			{
				bool is_end = true;
				for( int i = 0; i < data_list.Length; i++ )
				{
					AssetsDataLoad.AssetsData data = data_list[i];
					if( data.is_end == false )
					{
						is_end = false;
					}
				}
				if( is_end == true )
				{
					break;
				}
				yield return( null );
			}
		}
		
		is_end_ = true;

		yield return( null );
	}


	private IEnumerator loadCoroutine(
		  string in_lua_path
		, string in_lua_name
		, int in_wave_id
		)
	{
		is_end_ = false;
				
		QuestEventLua event_lua = new QuestEventLua();
		event_lua.id = in_wave_id;
		event_lua.name = in_lua_name;
		event_lua.lua_script = new LuaScript();
		event_lua.lua_script.Init();
		// The entry is in the list before its scripts arrive. Callers wait for is_end before
		// running later phases on it.
		event_lua_.quest_event_lua.Add( event_lua );

		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;

		{
			Argument argument = new Argument
			{
				id = in_wave_id,
				lua = event_lua
			};

			// The shared quest_common.txt comes from data/quest/, and the event script comes from
			// in_lua_path with ".txt" added to in_lua_name.
			AssetsDataLoad.AssetsData[] data_list = new AssetsDataLoad.AssetsData[]
			{
				new AssetsDataLoad.AssetsData{ path = "data/quest/" , name = "quest_common.txt" , is_platform = false , argument = argument , callback = CreateCommonLuaText , loadcall = assets_data_load.loadText },
				new AssetsDataLoad.AssetsData{ path = in_lua_path , name = in_lua_name + ".txt" , is_platform = false , argument = argument , callback = CreateLuaText , loadcall = assets_data_load.loadText },
			};
			for( int i = 0; i < data_list.Length; i++ )
			{
				AssetsDataLoad.AssetsData data = data_list[i];
				// Each load goes through the entry's loadcall delegate, which is
				// assets_data_load.loadText for both files.
				StartCoroutine( data.loadcall( data ) );
			}

			yield return( null );

			while( true )
			{
				bool is_end = true;
				for( int i = 0; i < data_list.Length; i++ )
				{
					AssetsDataLoad.AssetsData data = data_list[i];
					if( data.is_end == false )
					{
						is_end = false;
					}
				}
				if( is_end == true )
				{
					break;
				}
				yield return( null );
			}
		}

		is_end_ = true;

		yield return( null );
	}

	public void CreateCommonLuaText( AssetsDataLoad.AssetsData in_data )
	{
		// The argument is cast with as, so an argument that is not an Argument arrives as null.
		Argument arg = in_data.argument as Argument;
		event_lua_.CreateLua( arg.lua , in_data.text );
	}

	public void CreateLuaText( AssetsDataLoad.AssetsData in_data )
	{
		Argument arg = in_data.argument as Argument;
		event_lua_.InitLua( arg.lua , in_data.text );
	}

	/// <summary>
	/// Treats the loaded asset's ToString() as the script text and passes it to InitLua.
	/// </summary>
	public void CreateLuaAsste( AssetsDataLoad.AssetsData in_data )
	{
		Argument arg = in_data.argument as Argument;		
		event_lua_.InitLua( arg.lua , in_data.assets.ToString() );
	}
	
	public void download(
		  string in_lua_name
		, int in_wave_id
		)
	{
		StartCoroutine( downloadCoroutine( in_lua_name , in_wave_id ) );
	}

	public void load(
		  string in_lua_path
		, string in_lua_name
		, int in_wave_id
		)
	{
		StartCoroutine( loadCoroutine( in_lua_path , in_lua_name , in_wave_id ) );
	}
};
