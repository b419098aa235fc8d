/*
 * A debug panel for battles that lets a tester pause time, toggle on-screen debug text, change the
 * Kizuna gauge, drop all HP to 1, push enemy wait times up, and add or remove status conditions on
 * chosen characters. Start registers the callbacks with the global debug input system, and the
 * condition-manager ones with input_list_ under a single tag. ActiveConditionManager fills that
 * tag with one Character entry per fighter and builds it only while active. Five render toggles
 * share one text box, and TextBoxRender counts these flags so the box is shown for the first
 * toggle and hidden after the last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleDebugSystem : MonoBehaviour
{
	/// <summary>
	/// Holds the preset turn count and power for each condition kind, and supplies the Condition
	/// choices listed in Start.
	/// </summary>
	[SerializeField] private BattleDebugConditionParameter condition_param_;
	[SerializeField] public BattleMain main_;
	[SerializeField] public DebugInputList input_list_;

	private const string condition_debug_tag = "ConditionManager";
	private bool debug_character_parameter;
	private bool debug_character_resistance;
	private bool debug_damage_render;
	private bool debug_dialog_render;
	private bool select_skill_render;
	private int player_attack_damage_rate = 100;
	private int enemy_attack_damage_rate = 100;
	/// <summary>
	/// Set as a string, not a bool, and handed out unchanged by GetAlwaysPassiveActionFlag.
	/// </summary>
	private string always_passive_action_flag = "off";
	/// <summary>
	/// Separates the display name from the GameObject name in Character entries, so
	/// GetCharacterList can take the text after it.
	/// </summary>
	private string split_tag = ":";

	private void OnDisable()
	{
		// Skipped when GameSystem.instance is null, because each of the three calls below uses it.
		if (GameSystem.instance != null)
		{
			DamageRender(false);
			DialogRender(false);
			ActiveConditionManager(false);
		}
	}

	/// <summary>
	/// Builds a buff from the configured turn count and power for the kind, then recomputes the
	/// character's battle parameters so the new condition takes effect.
	/// </summary>
	public void AddDebugCondition(CharacterControl chara_ctrl, ConditionKind add_condition)
	{
		BattleDebugConditionParameter.DebugConditionParam param = condition_param_.condition_list_.Find(item => item.condition_kind_ == add_condition);
		BattleParam.BuffParameter buff = default(BattleParam.BuffParameter);
		buff.Condition_Mark = add_condition;
		buff.BuffTurn = param.buff_turn_;
		buff.Condition_Power = param.condition_power_;
		chara_ctrl.AddBuff(buff, false, 0f, false);
		GameSystem.instance.battle_calculation_system.parameter_caluclation.SetBattleParameter(chara_ctrl, false);
		Debug.Log("add Condition = " + add_condition + "  Target =" + chara_ctrl.name);
	}

	/// <summary>
	/// Parses the Condition choice again for each target and applies it. It then reruns the ability
	/// turn calculation for every character in the force list, not only the targets, and refreshes
	/// their HP gauge debug text.
	/// </summary>
	private void AddCallBack(string non)
	{
		string target = GetStatus("Character");
		List<CharacterControl> targets = GetCharacterList(target);
		foreach (CharacterControl chara in targets)
		{
			string condition_name = GetStatus("Condition").ToString();
			ConditionKind condition = ConditionKind.kNONE;
			Utility.EnumTryParse<ConditionKind>(condition_name, out condition);
			AddDebugCondition(chara, condition);
		}

		AbilityController ability_control = GameSystem.instance.data_system.battle_data_system.ability_control;
		BattleParameterCalculation calculation = GameSystem.instance.battle_calculation_system.parameter_caluclation;
		List<BattleParam.CharacterParam> auto_skill_params = main_.battle_state.GetAutoSkillCharaparamList();
		List<CharacterControl> force_list = main_.battle_state.GetForceList(null, MotionTarget.All);
		foreach (CharacterControl chara in force_list)
		{
			ability_control.CalcAbilityTurn(chara.CharaParam, auto_skill_params, chara);
			calculation.SetBattleParameter(chara, false);
			chara.HPGauge.SetDebugText();
		}
	}

	/// <summary>
	/// Mirrors AddCallBack: removes the chosen condition from each target, then reruns ability
	/// turns and parameter setup for every character in the force list.
	/// </summary>
	private void DeleteCallBack(string non)
	{
		string target = GetStatus("Character");
		List<CharacterControl> targets = GetCharacterList(target);
		foreach (CharacterControl chara in targets)
		{
			string condition_name = GetStatus("Condition").ToString();
			ConditionKind condition = ConditionKind.kNONE;
			Utility.EnumTryParse<ConditionKind>(condition_name, out condition);
			chara.RemoveBuff(condition, 0f);
			GameSystem.instance.battle_calculation_system.parameter_caluclation.SetBattleParameter(chara, false);
			Debug.Log("Dell Condition = " + GetStatus("Condition").ToString() + "  Target =" + chara.name);
		}

		AbilityController ability_control = GameSystem.instance.data_system.battle_data_system.ability_control;
		BattleParameterCalculation calculation = GameSystem.instance.battle_calculation_system.parameter_caluclation;
		List<BattleParam.CharacterParam> auto_skill_params = main_.battle_state.GetAutoSkillCharaparamList();
		List<CharacterControl> force_list = main_.battle_state.GetForceList(null, MotionTarget.All);
		foreach (CharacterControl chara in force_list)
		{
			ability_control.CalcAbilityTurn(chara.CharaParam, auto_skill_params, chara);
			calculation.SetBattleParameter(chara, false);
			chara.HPGauge.SetDebugText();
		}
	}

	/// <summary>
	/// PlayerALL and EnemyALL expand to whole sides. Any other entry is matched by the GameObject
	/// name after the colon. For "Hero :Unit03", start is just past ':' and chara_name becomes
	/// "Unit03". With no colon, IndexOf gives -1, start is 0, and the whole string is used.
	/// List.Find gives null when no character matches.
	/// </summary>
	private List<CharacterControl> GetCharacterList(string target_name)
	{
		List<CharacterControl> list = new List<CharacterControl>();
		if (target_name == "PlayerALL")
		{
			list.AddRange(main_.battle_state.player_list);
		}
		else if (target_name == "EnemyALL")
		{
			list.AddRange(main_.battle_state.enemy_list);
		}
		else
		{
			int start = target_name.IndexOf(split_tag) + 1;
			string chara_name = target_name.Substring(start, target_name.Length - start);
			list.Add(main_.battle_state.GetForceList(null, MotionTarget.All).Find(chara => chara.name == chara_name));
		}
		return list;
	}

	/// <summary>
	/// Uses the same colon split and lookup as the single-character branch of GetCharacterList,
	/// returning one character.
	/// </summary>
	private CharacterControl GetCondition(string target_name)
	{
		int start = target_name.IndexOf(split_tag) + 1;
		string chara_name = target_name.Substring(start, target_name.Length - start);
		return main_.battle_state.GetForceList(null, MotionTarget.All).Find(chara => chara.name == chara_name);
	}

	/// <summary>
	/// Flag callbacks receive an on/off bool and status callbacks receive the chosen string. The
	/// Add and Del actions live under the condition-manager tag in input_list_, not in the global
	/// list.
	/// </summary>
	private void Start()
	{
		GameSystem.instance.debug_input_system.SetCallBackDebugFlag("[01]Battle_Stop", BattleStop);
		GameSystem.instance.debug_input_system.SetCallBackDebugFlag("[02]Damage_Render", DamageRender);
		GameSystem.instance.debug_input_system.SetCallBackDebugFlag("[07]Dialog_Render", DialogRender);
		GameSystem.instance.debug_input_system.SetCallBackDebugFlag("[09]CharaParamRender", CharacterParamRender);
		GameSystem.instance.debug_input_system.SetCallBackDebugFlag("[10]SimpleParamRender", CharacterSimpleParamRender);
		GameSystem.instance.debug_input_system.SetCallBackDebugFlag("[11]CharaResistRender", CharacterResistanceRender);
		GameSystem.instance.debug_input_system.SetCallBackDebugStatus("[14]Kizuna_Up", KizunaUp);
		GameSystem.instance.debug_input_system.SetCallBackDebugStatus("[15]Kizuna_Down", KizunaDown);
		GameSystem.instance.debug_input_system.SetCallBackDebugStatus("[13]Player_ALL_Dying", PlayerAllDying);
		GameSystem.instance.debug_input_system.SetCallBackDebugStatus("[12]ENEMY_ALL_Dying", EnemyAllDying);
		GameSystem.instance.debug_input_system.SetCallBackDebugStatus("[16]ENEMY_WT_MAX", EnemyWtMax);
		SetConditionManagerCallBackStatus("Add", AddCallBack);
		SetConditionManagerCallBackStatus("Del", DeleteCallBack);
		foreach (BattleDebugConditionParameter.DebugConditionParam param in condition_param_.condition_list_)
		{
			input_list_.AddDebugStatus(condition_debug_tag, "Condition", param.condition_kind_.ToString());
		}
	}

	/// <summary>
	/// When active, registers the tag with the global debug input system so selecting it calls
	/// SetDebugConditionManager, and lists every player, then PlayerALL, every enemy, then
	/// EnemyALL. When inactive, removes the registration, clears the Character entries and deletes
	/// the tag.
	/// </summary>
	public void ActiveConditionManager(bool active)
	{
		if (active)
		{
			GameSystem.instance.debug_input_system.SetCallBackDebugStatus(condition_debug_tag, SetDebugConditionManager);
			foreach (CharacterControl chara in main_.battle_state.player_list)
			{
				input_list_.AddDebugStatus(condition_debug_tag, "Character", chara.CharaParam.CharacterName + " " + split_tag + chara.name);
			}
			input_list_.AddDebugStatus(condition_debug_tag, "Character", "PlayerALL");
			foreach (CharacterControl chara in main_.battle_state.enemy_list)
			{
				input_list_.AddDebugStatus(condition_debug_tag, "Character", chara.CharaParam.CharacterName + " " + split_tag + chara.name);
			}
			input_list_.AddDebugStatus(condition_debug_tag, "Character", "EnemyALL");
		}
		else
		{
			GameSystem.instance.debug_input_system.DeleteDebugStatus(condition_debug_tag);
			input_list_.ClearDebugStatus(condition_debug_tag, "Character");
			input_list_.DeleteTag(condition_debug_tag);
		}
	}

	public void SetDebugConditionManager(string dummy)
	{
		input_list_.SetTag(condition_debug_tag);
	}

	/// <summary>
	/// Reads the current choice for tag_name inside the condition-manager tag, such as "Character"
	/// or "Condition".
	/// </summary>
	public string GetStatus(string tag_name)
	{
		return input_list_.GetDebugStatus(condition_debug_tag, tag_name);
	}

	public bool GetFlag(string tag_name)
	{
		return input_list_.GetDebugFlag(condition_debug_tag, tag_name);
	}

	public void SetConditionManagerCallBackFlag(string tag_name, Action<bool> call_back)
	{
		input_list_.SetCallBackDebugFlag(condition_debug_tag, tag_name, call_back);
	}

	public void SetConditionManagerCallBackStatus(string tag_name, Action<string> call_back)
	{
		input_list_.SetCallBackDebugStatus(condition_debug_tag, tag_name, call_back);
	}

	/// <summary>
	/// int.Parse throws when add_param is not a whole number. The gauge is left alone when there is
	/// no controller.
	/// </summary>
	public void KizunaUp(string add_param)
	{
		if (main_.ui_control.kizuna_gauge_controller != null)
		{
			main_.ui_control.kizuna_gauge_controller.AddChainPoint(KizunaGaugeTarget.kPLAYER, int.Parse(add_param));
		}
	}

	public void KizunaDown(string down_param)
	{
		if (main_.ui_control.kizuna_gauge_controller != null)
		{
			// Passes the negated value, so a value of 5 removes 5 chain points through the same
			// AddChainPoint call.
			main_.ui_control.kizuna_gauge_controller.AddChainPoint(KizunaGaugeTarget.kPLAYER, -int.Parse(down_param));
		}
	}

	public void PlayerAllDying(string non)
	{
		for (int i = 0; i < main_.battle_state.player_list.Count; i++)
		{
			// Writes hp_ directly and does not go through damage handling.
			main_.battle_state.player_list[i].CharaParam.hp_ = 1;
		}
	}

	public void EnemyAllDying(string non)
	{
		for (int i = 0; i < main_.battle_state.enemy_list.Count; i++)
		{
			main_.battle_state.enemy_list[i].CharaParam.hp_ = 1;
		}
	}

	public void EnemyWtMax(string non)
	{
		for (int i = 0; i < main_.battle_state.enemy_list.Count; i++)
		{
			// Each icon is updated right after its wait time changes, so the order display matches
			// the new value.
			main_.battle_state.enemy_list[i].order_control.wait_time = 9999;
			main_.ui_control.order_icon_maanager.UpdateIcon(main_.battle_state.enemy_list[i]);
		}
	}

	public void SkillRecast(string non)
	{
		for (int i = 0; i < main_.battle_state.player_list.Count; i++)
		{
			for (int j = 0; j < main_.battle_state.player_list[i].SkillParamList.Count; j++)
			{
				// Zeroes the current cast counter of every skill for each player character.
				main_.battle_state.player_list[i].SkillParamList[j].current_skill_cast = 0;
			}
		}
	}

	public void EnemySkillRecast(string non)
	{
		foreach (CharacterControl chara in main_.battle_state.enemy_list)
		{
			foreach (MotionParamClass skill in chara.SkillParamList)
			{
				skill.current_skill_cast = 0;
			}
		}
	}

	/// <summary>
	/// Setting timeScale to 0 freezes time-scaled updates. Turning the flag off restores the scale
	/// from the user's play_time setting, not a fixed 1.
	/// </summary>
	public void BattleStop(bool flag)
	{
		if (flag)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = (float)GameSystem.instance.data_system.user_param.play_time;
		}
	}

	/// <summary>
	/// Splits on CheckPlayer. Both rates are ints divided by the int 100.
	/// </summary>
	public float GetDebugDamageRate(CharacterControl character)
	{
		if (character.CheckPlayer())
		{
			return player_attack_damage_rate / 100;
		}
		return enemy_attack_damage_rate / 100;
	}

	/// <summary>
	/// TextBoxRender must run before the flag is stored, because it decides from the flags' state
	/// before this toggle. The same order applies to the four setters below.
	/// </summary>
	private void DamageRender(bool render)
	{
		TextBoxRender(render);
		debug_damage_render = render;
	}

	private void DialogRender(bool render)
	{
		TextBoxRender(render);
		debug_dialog_render = render;
	}

	private void SelectSkillRender(bool render)
	{
		TextBoxRender(render);
		select_skill_render = render;
	}

	private void CharacterParamRender(bool render)
	{
		TextBoxRender(render);
		debug_character_parameter = render;
	}

	private void CharacterResistanceRender(bool render)
	{
		TextBoxRender(render);
		debug_character_resistance = render;
	}

	/// <summary>
	/// Does not use the shared text box. It switches the debug_param object on each HP gauge and
	/// skips characters with no gauge.
	/// </summary>
	private void CharacterSimpleParamRender(bool render)
	{
		foreach (CharacterControl chara in main_.battle_state.player_list)
		{
			if (chara.HPGauge != null)
			{
				chara.HPGauge.debug_param.gameObject.SetActive(render);
			}
		}
		foreach (CharacterControl chara in main_.battle_state.enemy_list)
		{
			if (chara.HPGauge != null)
			{
				chara.HPGauge.debug_param.gameObject.SetActive(render);
			}
		}
	}

	private void SetAlwaysPassiveActionFlag(string flag)
	{
		always_passive_action_flag = flag;
	}

	public bool GetDebugCharacterParamFlag(){ return debug_character_parameter; }
	public bool GetDebugCharacterResistanceFlag(){ return debug_character_resistance; }
	public bool GetDebugDamageRenderFlag(){ return debug_damage_render; }
	public bool GetDebugDialogRenderFlag(){ return debug_dialog_render; }
	public bool GetSetSkliiRenderFlag(){ return select_skill_render; }
	public string GetAlwaysPassiveActionFlag(){ return always_passive_action_flag; }

	/// <summary>
	/// Must be called before the caller updates its own flag. When turning on, the box is activated
	/// only if all five flags are still off. When turning off, the flag being cleared is still
	/// counted. For example, with damage and dialog both on, turning dialog off counts 2 and keeps
	/// the box. Turning damage off next counts 1 and hides it.
	/// </summary>
	public void TextBoxRender(bool flag)
	{
		if (flag)
		{
			if (!debug_damage_render && !debug_dialog_render && !select_skill_render && !debug_character_resistance && !debug_character_parameter)
			{
				GameSystem.instance.debug_text_box_render.gameObject.SetActive(true);
			}
		}
		else
		{
			int active_count = 0;
			if (debug_damage_render)
			{
				active_count++;
			}
			if (debug_dialog_render)
			{
				active_count++;
			}
			if (select_skill_render)
			{
				active_count++;
			}
			if (debug_character_parameter)
			{
				active_count++;
			}
			if (debug_character_resistance)
			{
				active_count++;
			}
			if (active_count == 1)
			{
				GameSystem.instance.debug_text_box_render.gameObject.SetActive(false);
			}
		}
	}
}
