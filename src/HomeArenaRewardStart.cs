/*
 * Moves to the next state as soon as it starts.
 */
using UnityEngine;

public class HomeArenaRewardStart : MenuPrefabBase {
	void Start () {
		NextState("Next");
	}
}
