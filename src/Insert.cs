/*
 * Uses RequireComponent so Unity adds an ExternalizedUILabel alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(ExternalizedUILabel))]
public class Insert : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
}
