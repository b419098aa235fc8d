/// 衣装種別(サーバーのcategory_idをそのまま持つ)
public enum CostumeCategory
{
	/// <summary>
	/// The only category, and the default for DictionaryCostume.category_.
	/// </summary>
	General,
}
