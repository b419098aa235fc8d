/// <summary>
/// メモリアの種別: the dictionary kind of an equipment's master id (Seven.GetDictionaryKind), so a
/// kind casts to and from that number.
/// </summary>
public enum MemoriaKind
{
	Other	= 0,											//!< メモリア以外
	Costume	= (int)GameDefine.TYPE.ITEM_TYPE_COSTUME,		//!< コスチューム
	Weapon	= (int)GameDefine.TYPE.ITEM_TYPE_WEAPON,		//!< 武器
}
