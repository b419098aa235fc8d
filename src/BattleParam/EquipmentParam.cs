namespace BattleParam
{
	/// <summary>
	/// 装備(メモリア)のパラメータ: the same stats as a character's, with what the memoria windows
	/// show beside them.
	/// </summary>
	[System.Serializable]
	public class EquipmentParam : CharacterParameterBase
	{
		public string	name_	= string.Empty;	//!< 名前
		public int		lv_		= 0;			//!< レベル (上限)
		public int		rare_	= 0;			//!< レアリティ (上限)
	}
}
