using UnityEngine;

/// <summary>
/// Component referenced by the load state controller through arena_load_main; it has no behaviour
/// of its own.
/// </summary>
public class ArenaLoadMain : MonoBehaviour
{

	// Use this for initialization
	void Start () {

	}
	
}
