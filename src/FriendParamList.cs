/*
 * Keeps the player's friend entries in a ScriptableObject list and looks them up by user id.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class FriendParam {
	public int		id;					//!< ユーザーのid
	public string	user_name = string.Empty;			//!< ユーザーの名前
	public int		rank;				//!< プレイヤーランク
	public bool		is_friend;			//!< フレンド状態にあるかどうか
	public string	last_login = string.Empty;		//!< 最終ログイン日時 yyyy-mm-dd hh:mm:ss
	public string	last_use = string.Empty;			//!< 最終使用日時 yyyy-mm-dd hh:mm:ss
	public UserEquipParam	weapon;				//!< 武器
	public UserEquipParam	costume;			//!< コスチューム
}

public class FriendParamList : ScriptableObject {
	public List<FriendParam>		friend_list_ = new List<FriendParam>();
	
	/// <summary>
	/// List.Find scans the list in order and returns the first entry whose id matches, or null when
	/// none does, so callers must handle a missing friend. With duplicate ids, only the earliest
	/// entry is ever returned.
	/// </summary>
	public FriendParam GetFriendData( int id ) { return friend_list_.Find( _s => ( _s.id == id )); }
}
