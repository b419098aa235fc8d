using System;

/// 魔法数列辞書データ
[Serializable]
public class DictionaryMagicNumber
{
	/// <summary>
	/// Sequence position comes from id, so the list order need not match it.
	/// </summary>
	public int id				= 0;	//!< 並び順のID
	public int magic_namber_num	= 0;	//!< 値
}
