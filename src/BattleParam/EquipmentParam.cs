namespace BattleParam
{
	/// <summary>
	/// 装備(メモリア)のパラメータ: the same stats as a character's
	/// </summary>
	[System.Serializable]
	public class EquipmentParam : CharacterParameterBase
	{
	}
}
