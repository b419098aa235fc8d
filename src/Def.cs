/// <summary>
/// Dictionary kinds (Seven.GetDictionaryKind) that the result screens draw with equip icons.
/// </summary>
public static class Def
{
	public static class KIND
	{
		public const int EQUIP = Seven.DICTIONARY_KIND_EQUIP;					//!< 装備
		public const int SYMBOL = (int)GameDefine.TYPE.ITEM_TYPE_SYMBOL;		//!< 記章
	}
}
