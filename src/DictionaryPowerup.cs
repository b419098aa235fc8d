/*
 * One power-up material cost for a level, built either empty or from a level plus a DicPowerUp
 * row's material id and count.
 */
using System;

/// メモリアパワーアップ素材コスト辞書データ
[Serializable]
public class DictionaryPowerup
{
	public int level		= 0;	//!< 強化後のレベル
	public int master_id	= 0;	//!< 素材ID
	public int num			= 0;	//!< 必要数

	public DictionaryPowerup() {}
	public DictionaryPowerup( int in_level, WebClient.Struct.DicPowerUp in_data )
	{
		level = in_level;
		master_id = in_data.master_id;
		num = in_data.num;
	}

	public DictionaryPowerup Clone()
	{
		return (DictionaryPowerup)MemberwiseClone();
	}
}
