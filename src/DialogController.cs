using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトル中のセリフ: picks what a character says at the battle's start and on its actions, from the
/// battle dialog dictionary (by log type, the highest talk priority first), for BattleLogManager.
/// </summary>
public class DialogController : MonoBehaviour
{
	/// <summary>
	/// 依頼の番号 (a dialog's request_orde_number and request_consent_number)
	/// </summary>
	public enum RequestActionID
	{
	}

	DictionaryDialog		dialog_;											//!< 選ばれたセリフ
	CharacterControl		talk_character_;									//!< 話すキャラ
	List<CharacterControl>	target_character_	= new List<CharacterControl>();	//!< 話しかけられるキャラ

	public DictionaryDialog GetDialog()
	{
		return dialog_;
	}

	public CharacterControl GetTalkCharacter()
	{
		return talk_character_;
	}

	public List<CharacterControl> GetTargetCharacter()
	{
		return target_character_;
	}

	public void Clearlist()
	{
		dialog_ = null;
		talk_character_ = null;
		target_character_.Clear();
	}

	/// <summary> 戦闘開始のセリフ (the first living player says it) </summary>
	public void SetDialogBattleStart( List<CharacterControl> player_list )
	{
		Clearlist();
		CharacterControl talker = player_list.Find( chara => !chara.CharaParam.is_dead );
		if( talker == null )
		{
			return;
		}
		Set( talker, player_list, GameDefine.MASTER_LOG_TYPE.LOG_TYPE_BATTLE_START );
	}

	/// <summary> 攻撃のセリフ (by the kind of the skill used) </summary>
	public void SetAttackDialogText( CharacterControl action_character, List<CharacterControl> target_list )
	{
		GameDefine.MASTER_LOG_TYPE log_type = GameDefine.MASTER_LOG_TYPE.LOG_TYPE_ATTACK;
		switch( action_character.SelectSkill.skillKind )
		{
		case SkillKind.Damage:
			log_type = GameDefine.MASTER_LOG_TYPE.LOG_TYPE_SKILL;
			break;
		case SkillKind.KizunaAttack:
			log_type = GameDefine.MASTER_LOG_TYPE.LOG_TYPE_E_SKILL;
			break;
		}
		Set( action_character, target_list, log_type );
	}

	/// <summary> 補助スキルのセリフ (a healing one, the recovery log) </summary>
	public void SetSubSkillDialogText( CharacterControl action_character, List<CharacterControl> target_list )
	{
		GameDefine.MASTER_LOG_TYPE log_type = action_character.SelectSkill.CheckHealingSkill
			? GameDefine.MASTER_LOG_TYPE.LOG_TYPE_RECOVER
			: GameDefine.MASTER_LOG_TYPE.LOG_TYPE_SKILL;
		Set( action_character, target_list, log_type );
	}

	void Set( CharacterControl talker, List<CharacterControl> target_list, GameDefine.MASTER_LOG_TYPE log_type )
	{
		Clearlist();
		List<DictionaryDialog> candidates = GameSystem.instance.data_system.dictionary_data_system.dialog.param.list_.FindAll(
			dialog => (int)dialog.log_type_ == (int)log_type );
		if( candidates.Count == 0 )
		{
			return;
		}
		int max_priority = candidates[0].talk_priority;
		foreach( DictionaryDialog dialog in candidates )
		{
			max_priority = Mathf.Max( max_priority, dialog.talk_priority );
		}
		candidates.RemoveAll( dialog => dialog.talk_priority != max_priority );

		dialog_ = candidates[ Random.Range( 0, candidates.Count ) ].Clone();
		talk_character_ = talker;
		target_character_.AddRange( target_list );
	}
}
