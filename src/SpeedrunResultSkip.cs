/*
 * A Button that latches is_push to true after a successful push; nothing here sets it back, so
 * readers clear it through the setter.
 */
using System.Collections;
using UnityEngine;
using Common.UI;

public class SpeedrunResultSkip : Button {
	bool is_push_ = false;
	public bool is_push{ get { return is_push_; } set { is_push_ = value; } }

  public override void Awake(){
    base.Awake();
  }

	public override void Start () {
	  base.Start();
	}

	// Update is called once per frame
  public override void Update(){
  	base.Update();
	}

  public override bool push(){
  	bool result = base.push();
    Debug.Log( "SpeedrunResultSkip.push " + result );
    if( result ){
      StartCoroutine( skipCoroutine() );
    }
  	// is_pressed is cleared after every push, successful or not.
  	is_pressed = false;
  	return result;
  }

  private IEnumerator skipCoroutine(){
  	// StartCoroutine runs this step at once, so is_push_ is already true when push returns.
  	is_push_ = true;
  	yield return null;
  }

}
