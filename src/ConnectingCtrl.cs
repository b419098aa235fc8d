/*
 * Shows a "Connecting" label whose trailing dots change every frame until stop is called, then
 * hides the body object; play restarts the animation from the beginning.
 */
using UnityEngine;
using System.Collections;

public class ConnectingCtrl : MonoBehaviour 
{
	bool play_end_ = false;     

	[SerializeField]
	GameObject body_;
	public GameObject body { get { return body_; } }

	[SerializeField]
	UITexture bg_;
	public UITexture bg { get { return bg_; } }

	[SerializeField]
	UILabel info_;         
	public UILabel info { get { return info_; } }
	

	//---------------------------------------------------------
	IEnumerator playCoroutine () {
		body_.SetActive (true);
		
		int count = 0;
		while (true) {
			info_.text = "Connecting";
			count ++;
			// count runs 1 to 31 and then wraps, so count / 10 gives no dots for 9 frames, one and
			// two dots for 10 frames each, and three dots for counts 30 and 31.
			for (int i = 0; i < count / 10; i++) {
				info_.text += ".";
			}
			if(count>30) {
				count = 0;
			}
			
			if(play_end_) {
				break;
			}
			yield return null;
		}	
		yield return null;	
		
		body_.SetActive (false);
	}
	
	//---------------------------------------------------------
	public void play () {
		// Stopping any running coroutine first keeps two loops from writing the label at once.
		StopAllCoroutines ();
		play_end_ = false;
		StartCoroutine (playCoroutine());
	}
	
	//---------------------------------------------------------
	public void stop () {
		// The loop sees the flag on its next frame, waits one more frame and then hides body_.
		play_end_ = true;
	}
}
