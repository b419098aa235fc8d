/*
 * Stores the weapon and costume instance IDs of a defense party. Clone copies both long fields
 * with MemberwiseClone.
 */
using System;

/// ディフェンスパーティパラメータ
[Serializable]
public class UserDefenseParty
{
	/// メモリア武器装備ID
	public long weapon_instance_id = 0;

	/// メモリア防具装備ID
	public long costume_instance_id = 0;

	/// コンストラクタ
	public UserDefenseParty()
	{
	}

	/// クローン生成
	public UserDefenseParty Clone()
	{
		var result = (UserDefenseParty)MemberwiseClone();
		return result;
	}
}
