using System.Collections.Generic;
using System.IO;
using BattleParam;
using UnityEngine;
using WebClient.Struct;
using Xunit;

namespace Game.Tests.Battle
{
	// The objects of a battle as a quest's battle wave makes them (GameSystem as its prefab makes it, with the
	// resource server's data that the title loads; the wave as the quest's start answers it; the Quest scene's
	// SceneState, which makes BattleMain from its prefab, whose state manager then loads the battle's resources), with
	// characters put on each side as the battle's loader puts them. The wave holds no enemy of its own: the battle's
	// loading, with no character to load, stays in its resource loading, and the tests' characters are all there is.
	// A wave of the resource server's data instead pits its enemy against a party of the player's memoria (a costume
	// and a weapon, as the user's data and party hold them), which the loading makes.
	class BattleScene
	{
		static readonly Server.GameServer server_ = Server.Program.Start();	//!< the resource server, for every battle

		public readonly GameSystem game;
		public readonly BattleMain main;
		public readonly BattleStateManager state;
		public readonly BattleSystemManager system;
		public readonly BattleDataSystem data;

		public BattleScene(bool wave = false)
		{
			EngineLoop.Reset();
			game = (GameSystem)global::Player.Boot.MakeGameSystem();
			global::Player.Boot.MakeScenes();
			EngineLoop.RunFrame();
			game.data_system.resource_url = server_.base_url;
			foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "resources", "data", "master")))
				game.data_system.dictionary_data_system.SetDictionaryType(File.ReadAllText(file));
			game.data_system.resources_data_system.load();
			Session.Wait(() => game.data_system.resources_data_system.is_load);
			data = game.data_system.battle_data_system;

			var floor = new FloorData { bg_id = 1, limit_turn = 30 };
			floor.wavedata_list.Add(new WaveData { event_type = (int)SMType.Event.Wave });
			floor.enemy_list.Add(new EnemySetListData());
			if (wave)
			{
				floor.enemy_list[0].set_list.Add(new EnemyIdData { enemy_id = 90000000 });
				game.data_system.user_param.costume_list.Add(new UserEquipParam { id = 20000001, instance_id = 1 });
				game.data_system.user_param.weapon_list.Add(new UserEquipParam { id = 30000011, instance_id = 2 });
				data.party_data_list_.Add(new PartyMemoriaIdList { memoria_id_list_ = { new PartyMemoriaId { costume_ = 1, weapon_ = 2 } } });
			}
			game.data_system.quest_data_system.quest_data.SetWaveData(floor);
			BattleRandom.SetSeed(1);
			// the quest's map, at its battle wave
			game.data_system.quest_data_system.scene_count = game.data_system.quest_data_system.scene_list.IndexOf("Battle");
			game.scene_ctrl.setScene("Quest");
			Session.Wait(() => Object.FindObjectOfType<BattleMain>() != null);
			main = Object.FindObjectOfType<BattleMain>();
			// one state manager, which every part of the battle shares
			Assert.Single(Object.FindObjectsOfType<BattleStateManager>());
			state = main.battle_state;
			system = main.battle_system_control;

			// The battle's objects start, its UI loads its overlays, and the resource loading sets the battle up (its
			// system, its background) before any character acts.
			Session.Wait(() => state.Machine?.CurrentState is BattleStateManager.BattleResourcesLoadState && main.ui_control.is_Start);
			EngineLoop.RunFrame();
			if (wave)
			{
				Session.Wait(() => !(state.Machine.CurrentState is BattleStateManager.BattleResourcesLoadState));
			}
		}

		/// A condition's entry in the condition table (ConditionParamObj).
		public void Condition(ConditionKind kind, BuffDeBuffType type, DecrementType decrement = DecrementType.After, ConditionAddType add = ConditionAddType.NEW_ADD)
		{
			data.conditionParam_dictionary[kind] = new ConditionParam { m_conditionKind = kind, m_type = type, m_resist = (int)kind, m_decrement_type = decrement, m_addType = add };
		}

		/// A debuff's entry, with those of the resistances that every debuff also meets.
		public void Debuff(ConditionKind kind)
		{
			Condition(kind, BuffDeBuffType.DEBUFF);
			Condition(ConditionKind.kALL_DEBUFF, BuffDeBuffType.OTHER);
			Condition(ConditionKind.kALL_BUFF_DEBUFF, BuffDeBuffType.OTHER);
		}

		public CharacterControl Player(string name, Attribute attribute, int hp = 1000, int attack = 1000, int defense = 0, int speed = 100)
		{
			return Character(name, CharacterKind.kPlayer, attribute, hp, attack, defense, speed, state.player_list);
		}

		public CharacterControl Enemy(string name, Attribute attribute, int hp = 1000, int attack = 1000, int defense = 0, int speed = 100)
		{
			return Character(name, CharacterKind.kEnemy, attribute, hp, attack, defense, speed, state.enemy_list);
		}

		CharacterControl Character(string name, CharacterKind kind, Attribute attribute, int hp, int attack, int defense, int speed, List<CharacterControl> side)
		{
			var param = new CharacterParam { kind_ = kind, attribute_attack_ = attribute, attribute_defense_ = attribute, attack_ = attack, defense_ = defense, speed_ = speed };
			param.max_hp_ = hp;
			param.init_hp_ = hp;
			param.memoria_basic_param = new CharacterParameterBase(param);
			param.ability_lvup_param_list.Add(new SkillLvupParameter());

			var chara = Session.SceneObject<CharacterControl>(name);
			chara.CharaParam = param;
			chara.Init(state);
			// The HP gauge as its Init leaves it (Init itself needs the gauge prefab's labels).
			chara.HPGauge = Session.SceneObject<HPGaugeControl>("HP - " + name);
			chara.HPGauge.ui_control = main.ui_control;
			Session.SetField(chara.HPGauge, "character_control", chara);
			Session.SetField(chara.HPGauge, "character_param", param);
			chara.player_number = side.Count;
			side.Add(chara);
			data.GetBattleParameter(param).attack_param = Skill(SkillKind.Normal, MotionTarget.Target, 100);
			return chara;
		}

		/// A skill whose power is the user's attack in percent.
		public static MotionParamClass Skill(SkillKind kind, MotionTarget target, int power, int wait_time = 100)
		{
			var skill = new MotionParamClass();
			skill.attack_data.skillKind = kind;
			skill.attack_data.attackTarget = target;
			skill.attack_data.skill_wait_time = wait_time;
			skill.attack_data.skillparam.Add(new SkillPowerParameterBase { player_attack_kind_ = COMMAND_SKILL_PARAMETER.kATTACK, target_ = COMMAND_SKILL_PARAMETER_TARGET.Myself, player_attack_correction_ = power });
			return skill;
		}
	}
}
