namespace MenuMemoria
{
	/// <summary>
	/// 覚醒による変化のタブ: a tab's index in MemoriaInfoAwakeChangesTab.
	/// </summary>
	public enum AwakeChnages_TabMultiVar
	{
		Status,		//!< ステータス
		Skill,		//!< スキル
		Killer,		//!< キラー
	}
}
