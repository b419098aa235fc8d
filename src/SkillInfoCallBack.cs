/// <summary>
/// What a skill plate calls to open the skill's details.
/// </summary>
public delegate void SkillInfoCallBack( SkillStatus in_skill );
