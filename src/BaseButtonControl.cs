/*
 * Minimal press handler: OnPress records the press time, and Update calls OnLongTap once after
 * intervalAction seconds of continuous press, then clears isPressing so it does not repeat; OnPush
 * invokes callBack_tap.
 */
using System;

using UnityEngine;

public class BaseButtonControl : MonoBehaviour {
  public System.Action callBack_tap;
  public System.Action callBack_longtap;
  protected BoxCollider collider_;

  private float firstTapTime = 0;
  private bool isPressing;
  protected float intervalAction = 0.5f;

  public virtual void OnPress(bool pressed){
    isPressing = pressed;
    if(pressed){
      firstTapTime = Time.realtimeSinceStartup;
    }
  }
  public virtual void OnPush(){
    if(callBack_tap != null)callBack_tap();
  }
  public virtual void OnLongTap(){
    if(callBack_longtap != null)callBack_longtap();
  }


	public virtual void Start(){
    collider_ = GetComponent<BoxCollider>();
	}
  public virtual void Update(){
    if(isPressing && firstTapTime + intervalAction < Time.realtimeSinceStartup){
      OnLongTap();
      isPressing = false;
    }
  }
  
}
