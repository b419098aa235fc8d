/// <summary>
/// Battle constants: the party slots, in the order of QuestData.Param.member_.
/// </summary>
public static class BattleDefine
{
	public enum POSITION_TYPE
	{
		ALLY_1P,
		ALLY_2P,
		ALLY_3P,
		ALLY_4P,
	}
}
