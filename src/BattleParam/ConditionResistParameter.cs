namespace BattleParam
{
	/// <summary>
	/// 状態異常耐性: one slot for each ConditionKind number
	/// </summary>
	[System.Serializable]
	public class ConditionResistParameter
	{
		public int[] condition_resist = new int[(int)ConditionKind.kALL_BUFF_DEBUFF + 1];	//!< 耐性値

		public ConditionResistParameter Clone() {
			var tmp = new ConditionResistParameter();
			tmp.condition_resist = (int[])condition_resist.Clone();
			return tmp;
		}
	}
}
