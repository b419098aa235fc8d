/*
 * One exchange recipe, a material id and count in and a result id and count out; Clone copies it
 * fully, as every field is an int.
 */
using System;

/// 交換レシピ辞書データ
[Serializable]
public class DictionaryExchange
{
	public int recipe_id	= 0;	//!< レシピID
	public int material_id	= 0;	//!< 素材ID
	public int material_num	= 0;	//!< 素材数
	public int result_id	= 0;	//!< 交換先ID
	public int result_num	= 0;	//!< 交換数

	public DictionaryExchange Clone()
	{
		return (DictionaryExchange)MemberwiseClone();
	}
}
