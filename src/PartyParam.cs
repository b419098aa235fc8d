using System;
using System.Collections.Generic;

/// パーティパラメータ
[Serializable]
public class PartyParam
{
	/// リーダーID
	public int leader_id = 0;

	/// メンバーID
	public List<int> member_id = new List<int>();

	/// コンストラクタ
	public PartyParam()
	{
	}

	/// クローン生成
	public PartyParam Clone()
	{
		// The member_id list is shared with the clone, not copied.
		var result = (PartyParam)MemberwiseClone();
		return result;
	}
}
