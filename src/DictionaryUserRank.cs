/*
 * One user rank with the exp it needs and the caps it grants; Clone copies all five ints.
 */
using System;

/// ユーザーランク辞書データ
[Serializable]
public class DictionaryUserRank
{
	public int user_rank	= 0;	//!< ランク
	public int exp			= 0;	//!< ランクに必要な経験値
	public int stamina		= 0;	//!< 最大スタミナ
	public int arena		= 0;	//!< 最大アリーナポイント
	public int friend		= 0;	//!< 最大フォロー数

	public DictionaryUserRank Clone()
	{
		return (DictionaryUserRank)MemberwiseClone();
	}
}
