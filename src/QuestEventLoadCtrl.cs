/*
 * Prepares the Lua events of waves whose type_ is 4. download walks every wave and, for each
 * type-4 wave, runs make and then download on the shared QuestEventLuaCtrl, waiting for each to
 * finish. load handles one wave at most once: it runs Lua load and then init for a type-4 wave,
 * and marks the wave's is_load_ for any type. Both share one is_end flag.
 */
using System.Collections;
using UnityEngine;

public class QuestEventLoadCtrl : MonoBehaviour
{
	private bool is_end_ = false;

	public bool is_end
	{
		get
		{
			return is_end_;
		}
	}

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

	private IEnumerator downloadCoroutine()
	{
		is_end_ = false;
		
		DataSystem data_system = GameSystem.instance.data_system;
		QuestData quest_data = data_system.quest_data_system.quest_data;
		// The Lua controller is reached through QuestMain's event controller, so quest_main_ must
		// be assigned before either coroutine runs.
		QuestEventLuaCtrl event_lua_ctrl = quest_main_.event_ctrl.event_lua_ctrl;
		for( int i = 0; i < quest_data.param.Count; i++ )
		{
			// Waves of any other type are skipped here, so an entry for the wave id must already
			// exist only for type-4 waves.
			if( quest_data.param[ i ].type_ == 4 )
			{
				event_lua_ctrl.make( i );
				while( true )
				{
					if( event_lua_ctrl.is_make == true )
					{
						break;
					}
					yield return( null );
				}
				// One extra frame passes between make finishing and download starting, and again
				// after download.
				yield return( null );
				event_lua_ctrl.download( i );
				while( true )
				{
					if( event_lua_ctrl.is_load == true )
					{
						break;
					}
					yield return( null );
				}
				yield return( null );
			}
		}

		is_end_ = true;

		yield return( null );
	}

	private IEnumerator loadCoroutine(
		int in_quest_wave_id
		)
	{
		is_end_ = false;

		DataSystem data_system = GameSystem.instance.data_system;
		QuestData quest_data = data_system.quest_data_system.quest_data;
		// The per-wave is_load_ marker makes repeat calls for the same wave finish at once without
		// touching Lua.
		if( quest_data.param[ in_quest_wave_id ].is_load_ == false )
		{
			if( quest_data.param[ in_quest_wave_id ].type_ == 4 )
			{
				QuestEventLuaCtrl event_lua_ctrl = quest_main_.event_ctrl.event_lua_ctrl;
				event_lua_ctrl.load( in_quest_wave_id );
				while( true )
				{
					if( event_lua_ctrl.is_load == true )
					{
						break;
					}
					yield return( null );
				}
				// init starts only after load has finished, because the Lua init step follows the
				// load step.
				event_lua_ctrl.init( in_quest_wave_id );
				while( true )
				{
					if( event_lua_ctrl.is_init == true )
					{
						break;
					}
					yield return( null );
				}
			}
			// This is set even for non-type-4 waves, so they too are later skipped without work.
			quest_data.param[ in_quest_wave_id ].is_load_ = true;
		}

		is_end_ = true;

		yield return( null );
	}

	public void download()
	{
		StartCoroutine( downloadCoroutine() );
	}

	public void load(
		int in_quest_wave_id
		)
	{
		StartCoroutine( loadCoroutine( in_quest_wave_id ) );
	}
};
