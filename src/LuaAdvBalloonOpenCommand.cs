/*
 * Opens a balloon on behalf of a Lua script. The first call checks three required integers and an
 * optional fourth, then registers an outer iterator. That iterator passes them with screen_no to
 * AdventureBalloonOpenCommand and waits for end. Each call pushes lua_ret_, and a false value also
 * clears enumerator_.
 */
using UnityEngine;
using System.Collections;
using UniLua;

public class LuaAdvBalloonOpenCommand
{
	AdventureLuaCommandData	adv_data_;
	IEnumerator				enumerator_;
	
	/// <summary>
	/// Starts false and is set true only inside the iterator body, so the first push depends on
	/// whether lua_ctrl steps the new enumerator during SetLuaCoroutine.
	/// </summary>
	bool									lua_ret_ = false;
	AdventureBalloonOpenCommand 			adv_command_ = new AdventureBalloonOpenCommand();

	////////////////////////////////////////////////////////////
	// public
	////////////////////////////////////////////////////////////
	public LuaAdvBalloonOpenCommand()
	{
	}
	public CSharpFunctionDelegate get_command(AdventureLuaCommandData in_adv_command_data)
	{
		// init
		adv_data_ = in_adv_command_data;

		// return command
		return command;
	}

	////////////////////////////////////////////////////////////
	// private
	////////////////////////////////////////////////////////////
	int command(ILuaState in_lua)
	{
		if (enumerator_ == null)
		{
			int balloon_id	= in_lua.L_CheckInteger(1);
			int type	= in_lua.L_CheckInteger(2);
			int flip	= in_lua.L_CheckInteger(3);
			int message_id	= -1;
			
			int top = in_lua.GetTop();
			// A fourth argument, when present, replaces the -1 message id. For example, (2, 0, 1,
			// 7) uses message 7 and (2, 0, 1) uses -1.
			if( top > 3 )
			{
				message_id	= in_lua.L_CheckInteger(4);
			}
			
			// create coroutine
			enumerator_ = coroutine(
				balloon_id,
				type,
				flip,
				message_id);

			// set lua coroutine
			adv_data_.lua_ctrl.SetLuaCoroutine(enumerator_, reset, true);
		}

		// set return value
		in_lua.PushBoolean(lua_ret_);

		// リセット
		if(!lua_ret_)
		{
			reset();
		}

		return 1;
	}

	IEnumerator coroutine(
		int in_balloon_id,
		int in_type,
		int in_flip,
		int in_message_id)
	{
		// init
		lua_ret_ = true;

		// set coroutine
		adv_data_.lua_ctrl.SetLuaCoroutine(
			adv_command_.coroutine(
				adv_data_.adventure_ctrl,
				adv_data_.screen_no,
				in_balloon_id,
				in_type,
				in_flip,
				in_message_id),
			end,
			true);

		// main
		while(true)
		{
			if (lua_ret_ == false)
			{
				break;
			}

			yield return null;
		}
	}

	public void end()
	{
		// set return value
		lua_ret_ = false;
	}
	/// <summary>
	/// Also passed to lua_ctrl as the outer callback, so either path leaves the command ready for a
	/// new open request.
	/// </summary>
	public void reset()
	{
		enumerator_ = null;
	}
}
