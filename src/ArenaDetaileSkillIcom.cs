using UnityEngine;

/// <summary>
/// Has no behaviour; it only serves as a component marker.
/// </summary>
public class ArenaDetaileSkillIcom : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
