/// <summary>
/// マジックナンバー (DictionaryDataSystem.GetMagicNumberDictionary) の番号
/// </summary>
public static class MagicNumber
{
	/// <summary>
	/// Numbers the code names; the others are written as plain numbers where they are read.
	/// </summary>
	public enum MasterIndex
	{
		Dummy							= 0,	//!< なし
		ARENA_MATCH_LIST_UPDATE_TIME	= 73,	//!< アリーナ対戦相手リストの更新間隔
		SYMBOL_DISMANTL_BASE_1			= 74,	//!< 記章分解の基本値(レアリティ1)
		SYMBOL_DISMANTL_BASE_2			= 75,	//!< 記章分解の基本値(レアリティ2)
		SYMBOL_DISMANTL_BASE_3			= 76,	//!< 記章分解の基本値(レアリティ3)
		SYMBOL_DISMANTL_BASE_4			= 77,	//!< 記章分解の基本値(レアリティ4)
		SYMBOL_DISMANTL_BASE_5			= 78,	//!< 記章分解の基本値(レアリティ5)
		SYMBOL_DISMANTL_BASE_6			= 79,	//!< 記章分解の基本値(レアリティ6)
	}
}
