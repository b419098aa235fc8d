/*
 * Converts between Attribute and GameDefine.MASTER_ELEMENT by shifting the underlying integer by
 * one, so each conversion undoes the other.
 */
using System;

/// <summary>
/// 属性の拡張メソッドを司るクラス
/// </summary>
public static class AttributeExtensions
{
	/// <summary>
	/// 自身をMasterElementで返却
	/// </summary>
	public static GameDefine.MASTER_ELEMENT toMasterElement(this Attribute e)
	{
		// Attribute value 0 becomes element value 1.
		int element_id = (int)e + 1;
		return (GameDefine.MASTER_ELEMENT)element_id;
    }
    /// <summary>
    /// 自身をAttributeで返却
    /// </summary>
    public static Attribute toAttribute(this GameDefine.MASTER_ELEMENT e)
    {
        int element_id = (int)e - 1;
        return (Attribute)element_id;
    }
}
