/*
 * One owned character's record: management number, character ID, new flag, permanent and temporary
 * feeling points, and weapon and costume instance IDs.
 */
using System;

/// ユーザーキャラクターパラメータ
[Serializable]
public class UserCharacterParam
{
	/// 管理番号
	public int id = 0;

	/// キャラID
	public int character_id = 0;

	/// 新規フラグ
	public bool new_flag_;

	/// 覚醒ポイント
	public int feeling_point = 0;

	/// 一時的な覚醒ポイント
	public int temporary_feeling_point = 0;

	/// 武器装備ID
	public long instance_weapon_id = 0;

	/// 服装装備ID
	public long instance_costume_id = 0;

	/// コンストラクタ
	public UserCharacterParam()
	{
	}

	/// クローン生成.
	public UserCharacterParam Clone()
	{
		// Every field is a value type, so this member-wise copy shares no state with the original.
		var result = (UserCharacterParam)MemberwiseClone();
		return result;
	}
}
