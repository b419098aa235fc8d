namespace SKU
{
	/// <summary>
	/// How a memoria skill level up is paid, as memoria/skill_level sends it.
	/// </summary>
	public enum SkillupMode
	{
		BY_MATERIAL,	//!< 素材指定なし
		BY_MASTER,		//!< 素材のメモリアを使う
	}
}
