/*
 * On Start, picks the arena menu state from the scene on the stack. Coming back from party,
 * results or lose scenes resumes a boss, defence or challenge battle; anything else goes to "Top".
 */
using UnityEngine;

public class ArenaFromOtherScene : MonoBehaviour {

	[SerializeField]
	MenuPrefabBase  menu_base_;		// メニューベース

	// 初期化
	void Start()
	{
		NextState();
	}

	// 起動
	void OnSpawned()
	{
	}

	// 非起動
	void OnDespawned()
	{
	}

	// ステートの進行
	void NextState()
	{
		ArenaSystem arena_system = GameSystem.instance.data_system.arena_system;
		string scene_name = GameSystem.instance.scene_ctrl.stack_scene.name_;
		if(scene_name == "Menu_Party" || scene_name == "ArenaResult" || scene_name == "BossArenaResult"
			|| scene_name == "Menu_Lose")
		{
			// A boss battle id is checked first. A positive player id then chooses "Defense" when
			// revenge is set, otherwise "Pvp".
			if(arena_system.boss_battle_id > 0)
			{// ボス戦
				menu_base_.NextState("Boss");
			}
			else if(arena_system.battle_Player_id> 0)
			{// プレイヤー戦
				if(arena_system.revenge)
				{// 防衛戦
					menu_base_.NextState("Defense");
				}
				else
				{// 挑戦戦
					menu_base_.NextState("Pvp");
				}
			}
			else
			{
				menu_base_.NextState("Top");
			}
		}
		else
		{
			menu_base_.NextState("Top");
		}
	}

}
