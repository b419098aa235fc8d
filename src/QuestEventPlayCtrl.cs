/*
 * Plays one quest wave according to its type_. Type 1 plays an adventure and then ends it. Types 2
 * and 3 wait one second. Types 4, 5, 6 and 40 run the wave's Lua loop through QuestEventLuaCtrl,
 * and any other type does nothing. Whatever the branch, the quest data system is then marked as
 * started and is_end is set.
 */
using System.Collections;
using UnityEngine;

public class QuestEventPlayCtrl : MonoBehaviour
{
	private bool is_end_ = false;
	public bool is_end
	{
		get
		{			
			return( is_end_ );
		}
	}

	[SerializeField]
	private QuestMain quest_main_ = null;
	public QuestMain quest_main
	{
		get
		{			
			return( quest_main_ );
		}
		set
		{
			quest_main_ = value;
		}
	}
	
	/// <summary>
	/// The track name is "bgm_battle_0" followed by the BGM id padded to four digits, so id 12
	/// gives "bgm_battle_00012". Boss fights use battle_boss_bgm_id.
	/// </summary>
	private void BattleBgmPlay( bool boss_flag )
	{
		string name = "bgm_battle_0";
		if( boss_flag == true )
		{
			name += GameSystem.instance.data_system.data_param.battle_boss_bgm_id.ToString("D4");
		}
		else
		{
			name += GameSystem.instance.data_system.data_param.battle_bgm_id.ToString("D4");
		}
		GameSystem.instance.sound_ctrl.FadeBGMIn( "bgm" , "bgm/" , name , true , 15.0f );
	}
	
	private IEnumerator playCoroutine( int in_wave_id )
	{
		is_end_ = false;

		GameSystem game_system = GameSystem.instance;
		QuestData quest_data = game_system.data_system.quest_data_system.quest_data;
		if( quest_data.param[ in_wave_id ].type_ == 1 )
		{
			AdventureCtrl adventure_ctrl = quest_main_.adventure_ctrl;
			adventure_ctrl.play( in_wave_id );
			while( true )
			{
				if( adventure_ctrl.is_end == true )
				{
					break;
				}
				yield return( null );
			}
			// After play reports is_end, the adventure is told to end, and this coroutine waits on
			// is_end again before moving on.
			adventure_ctrl.end( in_wave_id );
			while( true )
			{
				if( adventure_ctrl.is_end == true )
				{
					break;
				}
				yield return( null );
			}
		}
		else if( quest_data.param[ in_wave_id ].type_ == 2 )
		{
			// WaitForSeconds runs on scaled game time, so a changed time scale stretches or
			// shortens this pause.
			yield return( new WaitForSeconds( 1.0f ) );
		}
		else if( quest_data.param[ in_wave_id ].type_ == 3 )
		{
			yield return( new WaitForSeconds( 1.0f ) );
		}
		else if( quest_data.param[ in_wave_id ].type_ == 4 ||
			quest_data.param[ in_wave_id ].type_ == 5 ||
			quest_data.param[ in_wave_id ].type_ == 6
			)
		{
			// Lua playback returns only after quest_event_loop returns true, or a message skip
			// happens, and the quest menu is closed.
			QuestEventLuaCtrl event_lua = quest_main_.event_ctrl.event_lua_ctrl;
			event_lua.play( in_wave_id );
			while( true )
			{
				if( event_lua.is_play == true )
				{
					break;
				}
				yield return( null );
			}
		}
		else if( quest_data.param[ in_wave_id ].type_ == 40 )
		{
			QuestEventLuaCtrl event_lua = quest_main_.event_ctrl.event_lua_ctrl;
			event_lua.play( in_wave_id );
			while( true )
			{
				if( event_lua.is_play == true )
				{
					break;
				}
				yield return( null );
			}
		}
		// This is set after every branch, including unknown types that did nothing.
		game_system.data_system.quest_data_system.is_start = true;

		is_end_ = true;

		yield return( null );
	}

	public void play(
		int in_wave_id
		)
	{
		StartCoroutine( playCoroutine( in_wave_id ) );
	}
};
