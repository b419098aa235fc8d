/*
 * One intimacy rank with the intimacy it needs; Clone copies both ints.
 */
using System;

/// 親愛度ランク辞書データ
[Serializable]
public class DictionaryIntimacyRank
{
	public int rank_id	= 0;	//!< ランク
	public int intimacy	= 0;	//!< ランクに必要な親愛度

	public DictionaryIntimacyRank Clone()
	{
		return (DictionaryIntimacyRank)MemberwiseClone();
	}
}
