/*
 * Plays a particle effect at the pointer for one second each time the primary mouse button is
 * released. Start creates a single effect instance under the system UI. A new tap stops the
 * previous playback coroutine and moves that same effect to the new spot.
 */
using UnityEngine;
using System.Collections;

public class Tap : MonoBehaviour {	

	IEnumerator playEnumerator_;
	
	ParticleCtrl effect_;

	[SerializeField]
	GameObject effect_prefab_;
	
	[SerializeField]
	GameObject system_UI_;

	[SerializeField]
	Camera ui_camera_;

	// Use this for initialization
	void Start () {
		GameObject instance = GameObject.Instantiate(effect_prefab_) as GameObject;
		instance.transform.parent = system_UI_.transform;
		instance.transform.localPosition = new Vector3(0f, 0f, 0f);
		instance.transform.localScale = Vector3.one;
		effect_ = instance.GetComponent<ParticleCtrl>();
		effect_.stop();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonUp(0))
		{
			play();
		}
	}
	
	//---------------------------------------------------------
	IEnumerator PlayCoroutine(){
		Vector3 pos = ui_camera_.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		// Dividing by the parent's x and y scale turns the camera's world point into a local
		// position under system_UI_, where Start placed the effect.
		effect_.transform.localPosition = new Vector3(pos.x / system_UI_.transform.localScale.x, pos.y / system_UI_.transform.localScale.y, pos.z);
		effect_.play ();
		// 再生終了まで待つ
		yield return new WaitForSeconds (1f);
		
		effect_.stop ();
		
		// すでにコルーチン走っていないことにする
		playEnumerator_ = null;
	}
	
	//---------------------------------------------------------
	public void play () {
		// A tap during the one-second wait stops the old coroutine before its stop call runs, so
		// the effect keeps playing and the one-second timer starts again.
		if (playEnumerator_ != null) {
			StopCoroutine (playEnumerator_);
		}

		playEnumerator_ = PlayCoroutine ();
		StartCoroutine (playEnumerator_);
	}
}
