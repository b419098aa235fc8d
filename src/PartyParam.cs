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
		// The member_id list is copied so the clone does not share it.
		var result = (PartyParam)MemberwiseClone();
		result.member_id = new List<int>(member_id);
		return result;
	}
}
