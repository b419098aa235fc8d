/*
 * Sets isProfileBack on start, then advances to the next menu state.
 */
using UnityEngine;

public class ProfileBackStateManger : MenuPrefabBase {
	void Start()
	{
		GameSystem.instance.data_system.menu_system.isProfileBack = true;
		NextState();
	}
}
