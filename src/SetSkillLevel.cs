using System;
using System.Collections.Generic;

/// <summary>
/// Skill levels of one skill group of an equipment, as the answers give them.
/// </summary>
[Serializable]
public class SetSkillLevel
{
	public List<int> skill_level = new List<int>();
}
