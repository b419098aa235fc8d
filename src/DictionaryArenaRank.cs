using System;

/// アリーナランク辞書データ
[Serializable]
public class DictionaryArenaRank
{
	/// <summary>
	/// Filled from battle_score in the arena title master.
	/// </summary>
	public int score	= 0;	//!< ランクに必要なスコア
	public int medal	= 0;	//!< 獲得勲章数
	public int rank		= 0;	//!< 称号ランク
}
