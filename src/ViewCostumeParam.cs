/*
 * Holds a character ID and the costume IDs shown for that character. Clone returns a
 * MemberwiseClone copy.
 */
using System;
using System.Collections.Generic;

/// キャラクターごとコスチューム表示パラメータ
[Serializable]
public class ViewCostumeParam
{
	/// キャラID
	public int character_id = 0;

	/// コスチュームID
	public List<int> costume_id = new List<int>();

	/// コンストラクタ
	public ViewCostumeParam()
	{
	}

	/// クローン生成.
	public ViewCostumeParam Clone()
	{
		var result = (ViewCostumeParam)MemberwiseClone();
		return result;
	}
}
