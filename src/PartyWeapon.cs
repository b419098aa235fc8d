/*
 * A ScriptableObject asset describing a party setup: floor and BGM ids, one CharacterParamObj
 * weapon entry per member, sub skills, starting conditions and a passive description. It also
 * stores a list of passive skill motions and an inspector-chosen passive_motion_id, used to pick
 * one entry from that list. CharacterParamObj holds each member's character, weapon kind,
 * attribute, avatar and costume ids, plus nested WeaponSkillDebugData entries for weapon skills
 * and motion ids.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleParam;

[CreateAssetMenuAttribute(fileName = "PartyWeaponObj", menuName = "ScriptableObject/PartyWeaponObj", order = 0)]
public class PartyWeaponObj : ScriptableObject
{
	public int floar_id = 0;                //床のIDをここに一緒に書いて保存して上げて
	[Header("パッシブのモーションのID")]
	[Range(0, 9)]
	[Space(10)]
	[SerializeField]
	private int passive_motion_id = 0;

	public string bgm_id = "02011";
	public List<CharacterParamObj> party_weapon_list_ = new List<CharacterParamObj>(); //装備武器全員分のリスト
	[Header("バフデバフスキル")]
	public List<MotionAttackData> sub_skill_list_ = new List<MotionAttackData>();
	[Header("初期ステータス異常")]
	public List<ConditionKind> pre_condition_list_ = new List<ConditionKind>();
	public string passive_desc = string.Empty;

	[SerializeField]
	private List<PassiveActionSkillMotionParam> passive_list_ = new List<PassiveActionSkillMotionParam>();
	public PassiveActionSkillMotionParam get_debagu_passive
	{
		get
		{
			// Returns the first entry whose skill_motion_id matches passive_motion_id, or null
			// when none matches.
			return passive_list_.Find((item) => item.skill_motion_id == passive_motion_id);
		}
	}
}

[System.Serializable]
public class CharacterParamObj
{
	[Header("キャラクターID")]
	[Range(1, 20)]
	[SerializeField]
	public int character_id = 1;

	[Header("武器種類")]
	public Weapon weapon_kind = Weapon.Katana;  //武器の種類
	[Header("武器ID　Unity入力用")]
	public Attribute attribute = Attribute.Fire;
	[Range(1, 26)]
	[SerializeField]
	public int weapon_avatar_alphabet = 1;          // Debug 武器アルファベットID
	public string weapon_avatar_char = "a";
	[Header("武器モデルID")]
	public int weapon_avatar_id = 0;
	[Range(0, 26)]
	[SerializeField]
	public int weapon_avatar_alphabet_two_digit = 0;
	/// <summary>
	/// Entries default to character 1 with Katana, Fire, alphabet 1 and avatar char "a".
	/// </summary>
	public bool is_awakable = false;
	[Header("コスチュームモデルID")]
	public int costume_avatar_id = 0;

	public List<WeaponSkillDebugData> weaponSkill_debug_data = new List<WeaponSkillDebugData>();

	[System.Serializable]
	public class WeaponSkillDebugData
	{
		[Header("武器スキルID")]
		public int weapon_skill_id = 0;
		public bool special_sub = false;
		[Header("モーションID　Unity入力用")]
		[Range(-1, 11)]
		[SerializeField]
		public int weapon_motion_id = -1;
		public string weapon_motion_desc = string.Empty;
	}

}
