/*
 * Three item shapes expose the IUserItem master_id and num over their own field names, so code can
 * read any of them alike. ToItemParam turns any IUserItem into a new UserItemParam by copying
 * those two values.
 */
using System;

/// アイテム情報.
[Serializable]
public class UserItemParam : WebClient.Struct.IUserItem
{
	/// ID
	public int id = 0;

	/// アイテム数
	public int item_count = 0;

	/// コンストラクタ
	public UserItemParam()
	{
	}

	public int master_id {
		get {
			return id;
		}
	}

	public int num {
		get {
			return item_count;
		}
	}
}

namespace WebClient.Struct {
	[Serializable]
	public class UserItem : ApiStructBase , IUserItem
	{
		/// ID
		public int master_id = 0;

		/// 所持数
		/// @note serverからの変換でこのクラスが使用される＆アイテムに指定可能な最大値は9999なので一応intのまま
		public int num = 0;

		/// <summary>
		/// This is an explicit implementation because the public fields share these names, so these
		/// members are reached only through an IUserItem reference.
		/// </summary>
		int IUserItem.master_id {
			get {
				return master_id;
			}
		}

		int IUserItem.num {
			get {
				return num;
			}
		}
	};

	/// アイテム情報.
	[Serializable]
	public class ItemInfo : ApiStructBase , IUserItem
	{
		/// ID
		public int id = 0;

		/// 所持数
		/// @note serverからの変換でこのクラスが使用される＆アイテムに指定可能な最大値は9999なので一応intのまま
		public int cnt = 0;

		/// <summary>
		/// These properties map ItemInfo's id and cnt onto the interface names.
		/// </summary>
		public int master_id {
			get {
				return id;
			}
		}

		public int num {
			get {
				return cnt;
			}
		}
	};

	public static class IUserItemExtension
	{
		public static UserItemParam ToItemParam( this IUserItem item )
		{
			var item_param = new UserItemParam();
			item_param.id = item.master_id;
			item_param.item_count = item.num;
			return item_param;
		}
	}
}
