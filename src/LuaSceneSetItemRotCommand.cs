/*
 * Gives Lua a command that rotates an item in the current screen and returns a boolean to Lua on
 * each call. The first call queues a watcher coroutine. The watcher queues a second coroutine that
 * calls SetItemRot and waits for the scene's is_end, and that coroutine's end callback clears
 * lua_ret_. A call that then pushes false also clears the watcher, so the next call starts afresh.
 */
using System.Collections;
using UnityEngine;

public class LuaSceneSetItemRotCommand
{
    private SceneLuaCommandData		scene_data_;
    /// <summary>
    /// Non-null while a rotation is in progress; calls made meanwhile skip argument parsing and
    /// only push lua_ret_.
    /// </summary>
    private IEnumerator				enumerator_      = null;
    private bool					lua_ret_         = true;

    public LuaSceneSetItemRotCommand()
    {
    }

    public UniLua.CSharpFunctionDelegate get_command( SceneLuaCommandData in_scene_data )
    {
        scene_data_ = in_scene_data;

        return new UniLua.CSharpFunctionDelegate( command );
    }

    private int command( UniLua.ILuaState in_lua )
    {
        if( enumerator_ == null ) {
            int     item_id  = -1;
            Vector3 rot  = Vector3.zero;

            // Lua arguments are the item id, then the x, y and z angles; the L_Check calls raise a
            // Lua error if one is missing or not a number.
            item_id = in_lua.L_CheckInteger(1);
            rot.x  = System.Convert.ToSingle(in_lua.L_CheckNumber(2));
            rot.y  = System.Convert.ToSingle(in_lua.L_CheckNumber(3));
            rot.z  = System.Convert.ToSingle(in_lua.L_CheckNumber(4));

            enumerator_ = coroutine( item_id, rot );

            scene_data_.lua_ctrl.SetLuaCoroutine( enumerator_, reset, true );
        }

        in_lua.PushBoolean( lua_ret_ );

        if( lua_ret_ == false ) {
            reset();
        }

        return 1;
    }

    private IEnumerator coroutine( int in_item_id, Vector3 in_rot )
    {
        lua_ret_ = true;

        scene_data_.lua_ctrl.SetLuaCoroutine( commandCoroutine( in_item_id, in_rot ), end, true );

        while( true ) {
            if( lua_ret_ == false ) {
                break;
            }
            yield return null;
        }
    }

    private IEnumerator commandCoroutine( int in_item_id, Vector3 in_rot )
    {
        scene_data_.scene_ctrl.SetItemRot( scene_data_.screen_no, in_item_id, in_rot );

        while( true ) {
            if( scene_data_.scene_ctrl.is_end == true ) {
                break;
            }
            yield return null;
        }
    }

    public void end()
    {
        lua_ret_ = false;
    }
    public void reset()
    {
        enumerator_ = null;
    }
}
