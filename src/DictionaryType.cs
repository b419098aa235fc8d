namespace SKU
{
	/// <summary>
	/// Dictionary kinds, the first two digits of a master id (GameDefine.TYPE).
	/// </summary>
	public enum DictionaryType
	{
		SYMBOL = (int)GameDefine.TYPE.ITEM_TYPE_SYMBOL,
	}
}
