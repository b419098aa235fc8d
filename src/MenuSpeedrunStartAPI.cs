using UnityEngine;

public class MenuSpeedrunStartAPI : MenuPrefabBase {

	// Use this for initialization
	void Start () {
        // Moves straight to Success without calling the server.
        NextState("Success");
    }
}
