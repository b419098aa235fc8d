/*
 * Gives every follow state short access to the shared game systems, to the follow settings on
 * FollowMain, and to coroutines run on the owner object.
 */
using UnityEngine;
using System.Collections;

namespace Follow
{
  public class FollowStateBase : FollowStateCtrl.StateBase
  {
    protected ButtonSystem button_system
    { get { return game_system.button_system; } }
    
    protected PopupSystem popup_system
    { get {return game_system.popup_system; } }

    protected Loading loading
    { get { return game_system.loading; } }

    protected FollowSettings follow_settings
    {
      get
      {
        // Null until FollowMain.SpawnSetting has run.
        return owner.follow_main.follow_settings; 
      }
    }

    protected Coroutine StartCoroutine(IEnumerator coroutine)
    { return owner.StartCoroutine(coroutine); }
  }
}
