namespace BattleParam
{
	/// <summary>
	/// 属性耐性: one slot for each Attribute
	/// </summary>
	[System.Serializable]
	public class AttributeResistParameter
	{
		public int[] Attribute_resist = new int[(int)Attribute.Dark + 1];	//!< 耐性値

		public AttributeResistParameter Clone() {
			var tmp = new AttributeResistParameter();
			tmp.Attribute_resist = (int[])Attribute_resist.Clone();
			return tmp;
		}
	}
}
