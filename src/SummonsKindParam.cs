/*
 * ScriptableObject asset holding a list of MotionParam entries for summon skills.
 */
using UnityEngine; 
using System.Collections.Generic;


/// <summary>召喚必殺技</summary>
[CreateAssetMenu(fileName = "SummonsKindParam", menuName = "ScriptableObject/SummonsKindParam")]
public class SummonsKindParam : ScriptableObject
{
	public List<MotionParam> summons_skill_list_ = new List<MotionParam>();
}
