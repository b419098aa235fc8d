/*
 * A costume entry: equip base data tied to a character, its body avatar and its category.
 */
using System;

/// コスチューム辞書データ(weapon_idにコスチュームIDを持つ)
[Serializable]
public class DictionaryCostume : DictionaryEquipBase
{
	public int				character_id_	= 0;						//!< キャラクターID
	public int				avatar_id_		= 0;						//!< アバター(体)ID
	public CostumeCategory	category_		= CostumeCategory.General;	//!< 衣装種別
}
