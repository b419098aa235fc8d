/*
 * Switches to the Init scene from a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

public class BootMain : MonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
		StartCoroutine(sceneCoroutine());
	}

	private IEnumerator sceneCoroutine()
	{
		GameSystem.instance.scene_ctrl.setScene("Init");

		yield return null;
	}
}
