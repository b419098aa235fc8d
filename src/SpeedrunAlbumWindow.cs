/*
 * Speedrun album window whose Start only runs the shared SpeedrunWindowBase frame setup.
 */
using UnityEngine;
public class SpeedrunAlbumWindow : SpeedrunWindowBase {

	override public void Start(){
		base.Start ();
	}

}
