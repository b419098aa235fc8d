/*
 * Speedrun exchange window whose Start only runs the shared SpeedrunWindowBase frame setup.
 */
using UnityEngine;

public class SpeedrunExchangeWindow : SpeedrunWindowBase {

	override public void Start(){
		base.Start ();
	}

}
