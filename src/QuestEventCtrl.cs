/*
 * Runs each quest event phase for one wave as a coroutine and gives each phase a completion flag
 * that callers poll. The phases are Lua script load, make, download, load, init, play, end and
 * reset. Each public method starts a coroutine. That coroutine clears its flag, checks the wave id
 * against quest_data.param, and hands the work to QuestEventLuaLoadCtrl, QuestEventLuaCtrl,
 * QuestEventPlayCtrl or the scene and message controllers. It then polls their flag once per frame
 * and sets its own flag when they finish. make, download, load and init find the Lua entry by wave
 * id, and lua_load is the path here that adds that entry. Waves with an empty event name skip the
 * Lua steps, and the screen slot is always the wave id modulo 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestEventCtrl : MonoBehaviour
{
	/// <summary>
	/// Every flag starts false, is cleared when its phase coroutine starts, and is set when that
	/// coroutine reaches its end.
	/// </summary>
	private bool is_make_;
	/// <summary>
	/// lua_loadCoroutine, downloadCoroutine and loadCoroutine all write is_load_, so it only tells
	/// whether the most recent of those three has finished.
	/// </summary>
	private bool is_load_;
	private bool is_init_;
	private bool is_play_;
	private bool is_end_;
	private bool is_reset_;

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
	public bool is_reset
	{
		get
		{
			return is_reset_;
		}
	}

	/// <summary>
	/// Source of scene_ctrl, which is used for scene loading and destruction, and message_ctrl,
	/// which is used for reset.
	/// </summary>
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
	/// Exposed so QuestEventLoadCtrl and QuestEventPlayCtrl can reach the same Lua controller
	/// through quest_main.event_ctrl.event_lua_ctrl.
	/// </summary>
	[SerializeField]
	private QuestEventLuaCtrl event_lua_ctrl_ = null;
	public QuestEventLuaCtrl event_lua_ctrl
	{
		get
		{
			return event_lua_ctrl_;
		}
	}

	[SerializeField]
	private QuestEventPlayCtrl event_play_ctrl_ = null;
	[SerializeField]
	private QuestEventLuaLoadCtrl event_lua_load_ctrl_ = null;

	/// <summary>
	/// First checks the party: if members have died, it rewrites the wave's member slots from the
	/// survivors. It then loads quest_common and the wave's event script into a new Lua entry.
	/// </summary>
	private IEnumerator lua_loadCoroutine( int in_wave_id )
	{
		is_load_ = false;

		DataSystem data_system = GameSystem.instance.data_system;
		QuestData quest_data = data_system.quest_data_system.quest_data;
		// If the wave id is past the end of the list, nothing is loaded, but is_load_ is still set
		// to true.
		if( in_wave_id < quest_data.param.Count )
		{
			//パーティの生存を確認する
			bool is_dead = false;
			int party_num = 0;
			List<int> member_ = new List<int>();
			// member_ collects the party indices of living characters, and party_num counts them.
			for( int i = 0; i < data_system.battle_data_system.battle_party.param_list.Count; i++ )
			{
				BattleParam.CharacterParam param = data_system.battle_data_system.battle_party.param_list[i];
				if( param.is_dead == false )
				{
					member_.Add( i );
					party_num++;
				}
				else
				{
					is_dead = true;
				}
			}
			// The remap happens only when someone is dead and the survivor count differs from the
			// wave's stored party_num_.
			if( is_dead == true && party_num != quest_data.param[ in_wave_id ].party_num_ )
			{
				//死亡者がいたら変更する
				int leader_id = Random.Range( 0 , party_num );
				quest_data.param[ in_wave_id ].member_[ 0 ] = member_[ leader_id ];
				quest_data.param[ in_wave_id ].member_[ 1 ] = member_[ ( leader_id + 1 ) % party_num ];
				quest_data.param[ in_wave_id ].member_[ 2 ] = member_[ ( leader_id + 2 ) % party_num ];
				quest_data.param[ in_wave_id ].member_[ 3 ] = member_[ ( leader_id + 3 ) % party_num ];
				int category_start = quest_data.param[ in_wave_id ].cam_rand_;
				QuestEventData.Event event_data = quest_data.param[ in_wave_id ].event_data_;
				// category_end equals category_start, so category_id_ and map_name_ are re-read
				// from event_data at the index already in cam_rand_, and cam_rand_ keeps the same
				// value.
				int category_end = category_start;
				//マップ、カテゴリーを変更する
				quest_data.param[ in_wave_id ].category_id_ = event_data.category_id[ category_end ];
				quest_data.param[ in_wave_id ].map_name_ = event_data.map_name[ category_end ];
				quest_data.param[ in_wave_id ].cam_rand_ = category_end;
			}

			string path = quest_data.param[ in_wave_id ].event_path_;
			string name = quest_data.param[ in_wave_id ].event_name_;
			// When the event name is empty, no script is loaded, and the flag is still set below.
			if( name != string.Empty )
			{
				// The loader adds a new QuestEventLua entry for this wave to QuestEventLuaCtrl's
				// list before its text arrives. It then feeds the common and event scripts into
				// that entry.
				event_lua_load_ctrl_.load( path , name , in_wave_id );
				while( true )
				{
					if( event_lua_load_ctrl_.is_end == true )
					{
						break;
					}
					yield return( null );
				}
			}
		}

		is_load_ = true;

		yield return( null );
	}

	/// <summary>
	/// Runs the script's quest_event_make through QuestEventLuaCtrl until it reports done. Waves
	/// without an event finish at once.
	/// </summary>
	private IEnumerator makeCoroutine( int in_wave_id )
	{
		is_make_ = false;

		QuestData quest_data = GameSystem.instance.data_system.quest_data_system.quest_data;
		if( in_wave_id < quest_data.param.Count )
		{
			if( quest_data.param[ in_wave_id ].event_name_ != string.Empty )
			{
				event_lua_ctrl_.make( in_wave_id );
				while( true )
				{
					if( event_lua_ctrl_.is_make == true )
					{
						break;
					}
					yield return( null );
				}
			}
		}

		is_make_ = true;

		yield return( null );
	}

	private IEnumerator downloadCoroutine( int in_wave_id )
	{
		is_load_ = false;

		QuestData quest_data = GameSystem.instance.data_system.quest_data_system.quest_data;
		if( in_wave_id < quest_data.param.Count )
		{
			if( quest_data.param[ in_wave_id ].event_name_ != string.Empty )
			{
				event_lua_ctrl_.download( in_wave_id );
				while( true )
				{
					if( event_lua_ctrl_.is_load == true )
					{
						break;
					}
					yield return( null );
				}
			}
		}

		is_load_ = true;

		yield return( null );
	}

	/// <summary>
	/// Event waves run the Lua load step. Other waves load a scene into slot wave % 2, so wave 3
	/// uses slot 1 and wave 4 uses slot 0, and consecutive waves alternate slots.
	/// </summary>
	private IEnumerator loadCoroutine( int in_wave_id )
	{
		is_load_ = false;

		QuestData quest_data = GameSystem.instance.data_system.quest_data_system.quest_data;
		if( in_wave_id < quest_data.param.Count )
		{
			if( quest_data.param[ in_wave_id ].event_name_ != string.Empty )
			{
				event_lua_ctrl_.load( in_wave_id );
				while( true )
				{
					if( event_lua_ctrl_.is_load == true )
					{
						break;
					}
					yield return( null );
				}
			}
			else
			{
				QuestSceneCtrl scene_ctrl = quest_main_.scene_ctrl;
				int scene_no = in_wave_id % 2;
				scene_ctrl.load( scene_no , quest_data , in_wave_id , false );
				while( true )
				{
					if( scene_ctrl.is_end == true )
					{
						break;
					}
					yield return( null );
				}
			}
		}

		is_load_ = true;

		yield return( null );
	}
	
	private IEnumerator initCoroutine( int in_wave_id )
	{
		is_init_ = false;

		QuestData quest_data = GameSystem.instance.data_system.quest_data_system.quest_data;
		if( in_wave_id < quest_data.param.Count )
		{
			if( quest_data.param[ in_wave_id ].event_name_ != string.Empty )
			{
				event_lua_ctrl_.init( in_wave_id );
				while( true )
				{
					if( event_lua_ctrl_.is_init == true )
					{
						break;
					}
					yield return( null );
				}
			}
		}

		is_init_ = true;

		yield return( null );
	}

	/// <summary>
	/// Unlike the other phases, this does not check the event name, because QuestEventPlayCtrl
	/// chooses what to do from the wave type.
	/// </summary>
	private IEnumerator playCoroutine( int in_wave_id )
	{
		is_play_ = false;

		QuestData quest_data = GameSystem.instance.data_system.quest_data_system.quest_data;
		if( in_wave_id < quest_data.param.Count )
		{
			event_play_ctrl_.play( in_wave_id );
			while( true )
			{
				if( event_play_ctrl_.is_end == true )
				{
					break;
				}
				yield return( null );
			}
		}
		
		is_play_ = true;

		yield return( null );
	}

	private IEnumerator endCoroutine( int in_wave_id )
	{
		is_end_ = false;

		QuestData quest_data = GameSystem.instance.data_system.quest_data_system.quest_data;
		if( in_wave_id < quest_data.param.Count )
		{
			// The scene in this wave's slot is destroyed before the Lua controller is told to end.
			// That end call also stops any Lua phase coroutines still running.
			if( quest_data.param[ in_wave_id ].event_name_ != string.Empty )
			{
				int scene_no = in_wave_id % 2;
				quest_main_.scene_ctrl.sceneDestroy( scene_no );
				event_lua_ctrl_.end( in_wave_id );
				while( true )
				{
					if( event_lua_ctrl_.is_end == true )
					{
						break;
					}
					yield return( null );
				}
			}
		}

		is_end_ = true;

		yield return( null );
	}

	/// <summary>
	/// Resets only the message controller for the wave's slot and does not check the wave id
	/// against the quest data.
	/// </summary>
	private IEnumerator resetCoroutine( int in_wave_id )
	{
		is_reset_ = false;

		int scene_no = in_wave_id % 2;
		MessageCtrl message_ctrl = quest_main_.message_ctrl;
		message_ctrl.reset( scene_no );
		
		// Coroutines started with StartCoroutine run up to their first yield at once, so is_reset
		// is already true when reset() returns.
		is_reset_ = true;

		yield return( null );
	}

	/// <summary>
	/// None of these starters stops an earlier run of the same phase. A second call while one is
	/// still running starts another coroutine that writes the same flag.
	/// </summary>
	public void lua_load(
		int in_wave_id
		)
	{
		StartCoroutine( lua_loadCoroutine( in_wave_id ) );
	}

	public void make(
		  int in_wave_id
		)
	{
		StartCoroutine( makeCoroutine( in_wave_id ) );
	}
	
	public void download(
		  int in_wave_id
		)
	{
		StartCoroutine( downloadCoroutine( in_wave_id ) );
	}

	public void load(
		  int in_wave_id
		)
	{
		StartCoroutine( loadCoroutine( in_wave_id ) );
	}
	
	public void init(
		  int in_wave_id
		)
	{
		StartCoroutine( initCoroutine( in_wave_id ) );
	}

	public void play(
		  int in_wave_id
		)
	{
		StartCoroutine( playCoroutine( in_wave_id ) );
	}

	public void end(
		  int in_wave_id
		)
	{
		StartCoroutine( endCoroutine( in_wave_id ) );
	}

	public void reset(
		  int in_wave_id
		)
	{
		StartCoroutine( resetCoroutine( in_wave_id ) );
	}
};
