/*
 * Serializable data for a friend shown as a reader: an ID string plus avatar, weapon and costume
 * data. Every field gets a non-null default at construction.
 */
using System;

/// 読み手用データ
[Serializable]
public class FriendData
{
	/// フレンド用社内ID(お気に入り通信用で使用する)
	public string					friend_id 					;
	/// 読み手用アバターデータ
	public AvatarParam				reader_avatar_data			= new AvatarParam(0);
	/// 読み手用武器装備データ
	public UserEquipParam			reader_equip_weapon_data	= new UserEquipParam();
	/// 読み手用衣装装備データ
	public UserEquipParam			reader_equip_costume_data	= new UserEquipParam();

	public FriendData()
	{
		friend_id = string.Empty;
	}

	/// クローン生成
	public FriendData Clone()
	{
		// The new instance's default nested objects are replaced just below.
		var result = new FriendData();
		result.friend_id					= friend_id;
		// Each nested object is copied through its own Clone instead of sharing the references
		// with this instance.
		result.reader_avatar_data 			= reader_avatar_data			.Clone();
		result.reader_equip_weapon_data 	= reader_equip_weapon_data		.Clone();
		result.reader_equip_costume_data 	= reader_equip_costume_data		.Clone();

		return result;
	}
}
