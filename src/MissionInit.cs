/*
 * Resets the quest mission id to 0 on Start, then advances to the next state.
 */
using UnityEngine;
using static Seven;
using WebClient.Struct;

public sealed class MissionInit : MenuPrefabBase
{
	void Start()
	{
		GameSystem.instance.data_system.quest_data_system.mission_id = 0;
		NextState();
	}
}
