/*
 * Serializable background placement: a position, starting at the origin, and an angle.
 */
using UnityEngine;

[System.Serializable]
public class BackGroundLocation
{
	public Vector3 position;
	public float angle;
		
	public BackGroundLocation()
	{
		position = Vector3.zero;
	}
}
