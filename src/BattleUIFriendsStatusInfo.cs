/*
 * Holds a serialized friend status prefab and hands it out through GetFriendsStatusInfo.
 */
using UnityEngine;

public class BattleUIFriendsStatusInfo : BattleUIBase {
	[SerializeField]
	private Transform friends_status_info_prefab_;
	
	public Transform GetFriendsStatusInfo()
	{
		return friends_status_info_prefab_;
	}
}
