namespace MenuMemoria
{
	/// <summary>
	/// メモリア画面のタブ: a tab's position in the tab list and its window's position in the window
	/// list (MemoriaTabManager casts one to the other); kNone is no tab.
	/// </summary>
	public enum TabType
	{
		kNone = -1,			//!< タブなし
		kTraining,			//!< 強化
		kEvolution,			//!< 進化
		kSkill,				//!< スキル強化
		kArousal,			//!< 覚醒
		kDismantle,			//!< 売却
		kSynthesisScene,	//!< 合成画面へ
		kPieceScene,		//!< ピース画面へ
		kPartyScene,		//!< パーティ画面へ
		VoiceCharacter,		//!< (非表示)
		DevelopmentSummon,	//!< (非表示)
		Info,				//!< 補足メモリア
	}
}
