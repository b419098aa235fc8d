//
//
//
using UnityEngine;


/// <summary>
/// A MonoBehaviour whose Awake and Start are empty, so it adds no behaviour.
/// </summary>
public class ClearCacheSceneCtrl : MonoBehaviour {
	// =========================================================
	// method
	// =========================================================
	void Awake(){
	}

	void Start () {
	}
}
