/*
 * Push passes a tap to the shared back-key handler, exactly as a back-key press would.
 */
using UnityEngine;

public class MenuButtonBack : MonoBehaviour {
	void Push(){
		GameSystem.instance.button_system.back_key.OnBackKeyEvent();
	}
}
