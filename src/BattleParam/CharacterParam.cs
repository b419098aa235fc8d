/*
 * Holds the battle-time parameters for one character (ally, friend, PvP opponent or enemy) and
 * derives name keys, icon names, a model ID and a grouping digit from its kind and numeric IDs. HP
 * is kept only in an encoded field: every read and write passes through curHP, the hp_ and
 * init_hp_ setters decide when the character dies, and onHPChange fires after each HP or max HP
 * write. The copy constructor, used by Clone, gives the copy its own lists and cloned equipment
 * and ability-base objects, but the list elements stay shared. Smaller serializable types
 * alongside it carry condition, weakness, party, target-priority, damage-colour and dialogue data.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

namespace BattleParam {

	/// <summary> キャラパラメータ </summary>
	[System.Serializable]
	public class CharacterParam : CharacterParameterBase {
		/// <summary>
		/// Checks elsewhere compare this enum by its number: any value up to kFriend counts as an
		/// ally, and larger values as some kind of opponent.
		/// </summary>
		[HeaderAttribute("キャラ種別")]
		public CharacterKind kind_;
		
		/// <summary>
		/// Besides identifying the unit, its seventh decimal digit from the right is read by
		/// GetKindGroup, and a value of 3 there makes a character count as human-modelled.
		/// </summary>
		public int instance_id;
		[SerializeField]
		int character_id_						= 0;
		public int enemy_anim_kind_id			= 0;

		//--------以下ステータス情報--------
		public string identifier				= "";	///< APIで利用する、キャラ固有のID
		public int level_;
		//--------以下装備情報--------
		[SerializeField]
		public UserEquipParam weapon_user_equip_param_	= new UserEquipParam();
		[SerializeField]
		public UserEquipParam costume_user_equip_param_	= new UserEquipParam();

		public string icon_sprite_				= "";	///< キャラクターアイコン画像名称
		
		[HeaderAttribute("武器種")]
		public Weapon weapon_kind				= Weapon.Katana;		///< 武器タイプ

		[HeaderAttribute("オートスキル")]
		public List<SkillStatus> autoskill_id_list = new List<SkillStatus>(); ///< 使用可能スキルIDリスト

		[HeaderAttribute("弱点武器(受け手)")]
		public List<WeaknessParam>			weakness					= new List<WeaknessParam>();
		
		public List<int> killer_kind_list								= new List<int>();
		public List<AttackKillerParam> attack_killer_list				= new List<AttackKillerParam>();

		public List<AttackAttribyute>		attack_weakness				= new List<AttackAttribyute>();
		/// <summary> 撃破時に所持している強化石の数 </summary>
		[HeaderAttribute("--------以下ドロップアイテム関連--------")]
		public int							drop_strength_stone			= 0;
		/// <summary> 撃破時にドロップするアイテム </summary>
		public List<DropItem>				drop_item					= new List<DropItem>();

		[HeaderAttribute("--------以下属性--------")]
		public Attribute	attribute_attack_;
		public Attribute	attribute_defense_;
		
		[HeaderAttribute("サブスキルID　1と2")]
		public List<int> sub_skill_id_list				= new List<int>();

		//--------基礎パラメーターリスト--------
		[HeaderAttribute("--------基礎パラメーターリスト--------")]
		public CharacterParameterBase	memoria_basic_param								= new CharacterParameterBase();
		public AbilityParameterBase		ability_basic_param								= new AbilityParameterBase();
		public List<DictionaryAbility>	ability_list									= new List<DictionaryAbility>();
		public List<SkillLvupParameter> ability_lvup_param_list							= new List<SkillLvupParameter>();

		//--------以下は敵用のパラメータ--------
		[HeaderAttribute("--------以下は敵用のパラメータ--------")]
		public EnemySize				enemy_size;	///< 敵サイズ
		public ENEMY_PARAMETER_TYPE		enemy_parameter_type;
		public EnemyVariableParamData	enemy_variable_parameter						= new EnemyVariableParamData();
		public bool						variable_param_flag								= false;	///< 敵用可変パラメータID

		//--------ターゲット優先順位--------
		[HeaderAttribute("ターゲット優先順位")]
		public List<TargetPriority> priority = new List<TargetPriority>();
		//--------死亡用フラグ--------
		[HeaderAttribute("--------死亡用フラグ--------")]
		public bool is_dead					= false;
		/// <summary>現在HP </summary>
		[SerializeField]
		int current_hp_						= 10;
		public bool kizuna_drive_dead		= false;
		public bool suicide_dead			= false;
		/// <summary>
		/// When set, the hp_ setter keeps HP at least 1, so damage cannot kill. init_hp_ ignores
		/// it.
		/// </summary>
		public bool not_dead_flag_unison	= false;

		/// <summary>HP変化イベント</summary>
		public event Action<int> onHPChange;


		/// <summary> デフォルトコンストラクタ </summary>
		public CharacterParam() {
		}

		/// <summary> コピーコンストラクタ </summary>
		public CharacterParam( CharacterParam in_data ) : base((CharacterParameterBase)in_data) {
			// The copy gets new lists so adding or removing entries never touches the source, but
			// the elements themselves are the same objects in both.
			sub_skill_id_list = new List<int>(in_data.sub_skill_id_list);
			drop_item = new List<DropItem>(in_data.drop_item);

			kind_					= in_data.kind_;
			instance_id				= in_data.instance_id;
			character_id_			= in_data.character_id_;
			// Equipment is cloned rather than shared, so changing the copy's gear does not change
			// the original.
			weapon_user_equip_param_ = in_data.weapon_user_equip_param_.Clone();
			costume_user_equip_param_ = in_data.costume_user_equip_param_.Clone();
			enemy_anim_kind_id		= in_data.enemy_anim_kind_id;
			identifier				= in_data.identifier;
			icon_sprite_			= in_data.icon_sprite_;
			level_					= in_data.level_;
			weapon_kind				= in_data.weapon_kind;
			autoskill_id_list		= new List<SkillStatus>(in_data.autoskill_id_list);
			
			weakness				= new List<WeaknessParam>(in_data.weakness);
			attack_weakness			= new List<AttackAttribyute>(in_data.attack_weakness);
			drop_strength_stone		= in_data.drop_strength_stone;
			attribute_attack_		= in_data.attribute_attack_;
			attribute_defense_		= in_data.attribute_defense_;

			memoria_basic_param		= in_data.memoria_basic_param.Clone() as CharacterParameterBase;
			ability_basic_param		= in_data.ability_basic_param.Clone() as AbilityParameterBase;
			ability_list			= new List<DictionaryAbility>(in_data.ability_list);
			ability_lvup_param_list	= new List<SkillLvupParameter>(in_data.ability_lvup_param_list);

			enemy_size				= in_data.enemy_size;
			enemy_parameter_type	= in_data.enemy_parameter_type;
			enemy_variable_parameter = in_data.enemy_variable_parameter;
			attack_killer_list		= new List<AttackKillerParam>(in_data.attack_killer_list);
			killer_kind_list		= new List<int>(in_data.killer_kind_list);
			variable_param_flag		= in_data.variable_param_flag;
			priority				= new List<TargetPriority>(in_data.priority);
			// The encoded field is copied as it is, with no decode or re-encode, and no onHPChange
			// event fires. The copy also starts with no event subscribers.
			current_hp_				= in_data.current_hp_;
			is_dead					= in_data.is_dead;
			kizuna_drive_dead		= in_data.kizuna_drive_dead;
			suicide_dead			= in_data.suicide_dead;
			not_dead_flag_unison	= in_data.not_dead_flag_unison;
		}

		/// <summary> 味方プレイヤーかどうか </summary>
		public bool CheckHumanModel {
			// A character is human-modelled if it is an ally or friend, a PvP enemy, or its
			// instance_id kind-group digit is 3. This result picks the ID formula in
			// CharacterModelID and the text key prefix.
			get { return ((int)kind_ <= (int)CharacterKind.kFriend || kind_ == CharacterKind.kPvpEnemy || GetKindGroup() == 3); }
		}
		/// <summary> 味方かどうか </summary>
		public bool CheckPlayer() {
			return ((int)kind_ <= (int)CharacterKind.kFriend);
		}

		/// <summary> 最大HP </summary>
		public override int max_hp_ {
			get { return base.max_hp_; }
			// Raises onHPChange with the current, unchanged HP so listeners can redraw against the
			// new maximum. Current HP is not clamped to the new maximum here.
			set { base.max_hp_ = value;
				if(onHPChange != null)
					onHPChange(this.curHP);
			}
		}

		/// <summary> 現在HP </summary>
		int curHP {
			// The field only ever holds the encoded value, so anything that reads or writes
			// current_hp_ directly without going through here gets the encoded form.
			get { return EncryptionMethods.Encryption.decrypt(current_hp_); }
			set { current_hp_ = EncryptionMethods.Encryption.encrypt(value); }
		}

		// ID系


		/// <summary> キャラクター固有ID.(実装済みの場合はIDが含まれる) </summary>
		public int OriginalCharacterID {
			get { return character_id_; }
			set { character_id_ = value; }
		}

		/// <summary> キャラクターのモデルを識別するためのID </summary>
		public int CharacterModelID {
			get {
				// Non-human: the hundreds and thousands digits, so 291005 gives 2910 % 100 = 10.
				// Human: the last two digits, so 1203 gives 3.
				return ( this.CheckHumanModel == false
						 ? (character_id_ / 100) % 100
						 : character_id_ % 100
						 );
			}
		}

		/// <summary> キャラクターの名前 </summary>
		public string CharacterName {
			get {
				var t_td = GameSystem.instance.text_manager.GetTextData(character_name_key);
				if (t_td == null) {
					return string.Empty;
				}
				return t_td.text;
			}
		}

		/// <summary>
		/// The model ID is zero-padded to three digits for enemies and two for humans. For example,
		/// enemy model 10 gives "enemy_name_010" and human model 3 gives "character_name_03".
		/// </summary>
		public string character_name_key {
			get {
				return this.CheckHumanModel == false
						? "enemy_name_" + this.CharacterModelID.ToString("D3")
						: "character_name_" + this.CharacterModelID.ToString("D2");
			}
		}
		
		public string icon_sprite {
			get	{
				// The checks run in order and the first match wins: allies first, then PvP or
				// group-3 characters, then every other non-ally.
				if(CheckPlayer())			return "ch_action_icon_0"+OriginalCharacterID;
				if (kind_ == CharacterKind.kPvpEnemy || GetKindGroup() == 3) {
					// A boss in a special mission uses the icon named by its costume equipment id
					// instead of its character ID.
					if (kind_ == CharacterKind.kBoss && GameSystem.instance.data_system.battle_data_system.is_special_mission) {
						return "enemy_action_icon_" + costume_user_equip_param_.id;
					}
					return "enemy_action_icon_0"+OriginalCharacterID;
				}
				// Drops the first three characters of the ID's decimal text, so 2910057 becomes
				// "0057". The ID must have at least three digits, or Substring throws.
				if((int)kind_>(int)CharacterKind.kFriend)	return "enemy_action_icon_291"+OriginalCharacterID.ToString().Substring(3);
				return icon_sprite_;
			}
		}

		/// <summary>
		/// 7桁目の敵用のフラグを取り出す
		/// </summary>
		public int GetKindGroup() {
			// Dividing by 10 six times and taking % 10 gives the seventh digit from the right. For
			// example, 3012345 gives 3. A negative ID gives a negative or zero result.
			int kind = instance_id;
			for ( int i = 0; i < 6; i++ ) {
				kind = kind / 10;
			}
			return kind % 10;
		}


		/// <summary> HPのパーセンテージ </summary>
		public int hp_rate_ {
			get {
				// Truncated percentage: hp 37 out of max 120 gives 30.83, which becomes 30.
				return (int)((float)hp_/(float)max_hp_*100);
			}
		}
		
		/// <summary> HP </summary>
		public int hp_ {
			get { return curHP; }
			set {
				// Writes are ignored once the character is dead, so HP cannot be restored until
				// dead is cleared.
				if(!is_dead) {
					// debug
					bool not_dead = false;
					if(GameSystem.instance.debug_input_system.GetDebugFlag("[03]NOT_PLAYER_DEAD")) {
						if((kind_==CharacterKind.kPlayer)||(kind_==CharacterKind.kFriend)) not_dead = true;
					}
					if(GameSystem.instance.debug_input_system.GetDebugFlag("[04]NOT_ENEMY_DEAD")) {
						if((kind_==CharacterKind.kEnemy)||(kind_==CharacterKind.kBoss) || kind_ == CharacterKind.kPvpEnemy) not_dead = true;
					}
					if (not_dead||not_dead_flag_unison) {
						// With a debug keep-alive flag or the unison flag, the lower bound is 1.
						// For example, a value of -50 with max 200 stores 1 instead of 0.
						curHP = Mathf.Clamp(value,1,max_hp_);
					}
					else {
						curHP = Mathf.Clamp(value,0,max_hp_);
					}

					// Death is only ever set here, never cleared. If kizuna gauge 0 is in fever at
					// that moment, the death is also recorded as a kizuna-drive death.
					if(curHP <= 0) {
						is_dead = true;
						if(GameSystem.instance.data_system.battle_data_system.kizuna_gauge[0].fever_flag)
							kizuna_drive_dead = true;
					}
					// Fires after every accepted write, even if the clamped value did not change.
					if(onHPChange != null)
						onHPChange(this.curHP);
				}
			}
		}
		
		public int init_hp_ {
			set {
				if(!is_dead) {
					// Unlike hp_, there is no clamping and no keep-alive check, so a value above
					// max_hp_ is stored as it is, and 0 or below kills the character.
					curHP = value;
					if(curHP <= 0) {
						is_dead = true;
						if(GameSystem.instance.data_system.battle_data_system.kizuna_gauge[0].fever_flag)
							kizuna_drive_dead = true;
					}
					if(onHPChange != null)
						onHPChange(this.curHP);
				}
			}
		}

		/// <summary> 死亡フラグ </summary>
		public bool dead {
			get { return is_dead;}
			// Changes only the flag: HP is not changed and onHPChange does not fire.
			set { is_dead = value;
			}
		}

		public AbilityData GetUsedAbilityData( AbilityData ability ) {
			int result_param = 0;
			int ability_param_index = 0;
			// Requires ability_lvup_param_list to be non-empty. Entry i of that list pairs with
			// ability_list entry i.
			var ab_lvup_tmp = this.ability_lvup_param_list[0];
			foreach (var dict_ability in this.ability_list) {
				if (dict_ability.ability_list.Contains(ability)) {
					ability_param_index = dict_ability.ability_list.IndexOf(ability);
					break;
				}
				// Advances the paired level-up entry for each group that does not contain the
				// ability. If no group contains it, the read goes one past the last group, and the
				// level-up list must be that long or indexing throws.
				ab_lvup_tmp = this.ability_lvup_param_list[++result_param];
			}

			var new_ability = ability.Clone();
			// The ability's position inside its group indexes the bonus arrays. For example, an
			// ability at position 2 in group 1 adds
			// ability_lvup_param_list[1].auto_skill_condition_power[2]. The bonuses go onto a
			// clone, so the passed ability is left unchanged.
			new_ability.value += ab_lvup_tmp.auto_skill_condition_power[ability_param_index];
			new_ability.rate += ab_lvup_tmp.auto_skill_condition_rate[ability_param_index];
			new_ability.turn += ab_lvup_tmp.auto_skill_condition_turn[ability_param_index];
			return new_ability;
		}

		/// <summary>
		/// キャラクターが所持するメモリアスキルの ID
		/// </summary>
		public IEnumerable<int> sub_skill_ids {
			get {
				// Where is lazy, so the filter runs again on each enumeration and reflects later
				// edits to sub_skill_id_list. The same list also feeds ability_skill_ids and
				// passive_skill_ids, split by dictionary kind.
				return sub_skill_id_list.Where(
					id => (id != GameSystem.instance.data_system.dictionary_data_system.DUMMY_SKILL_ID) &&
						  ( Seven.GetDictionaryKind_Enum( id ) == GameDefine.TYPE.ITEM_TYPE_SUBSKILL )
				);
			}
		}
		/// <summary>
		/// キャラクター所持するアビリティスキルの Id
		/// </summary>
		public IEnumerable<int> ability_skill_ids {
			get {
				return sub_skill_id_list.Where(
					id => ( Seven.GetDictionaryKind_Enum( id ) == GameDefine.TYPE.ITEM_TYPE_ABILITY ) );
			}
		}
		/// <summary>
		/// キャラクターが所持する常時スキル（残った行動力を移す）の ID
		/// </summary>
		public IEnumerable<int> passive_skill_ids {
			get {
				return sub_skill_id_list.Where(
					id => ( Seven.GetDictionaryKind_Enum( id ) == GameDefine.TYPE.ITEM_TYPE_PASSIVE_ACTION ) );
			}
		}


		/// <summary>
		/// Goes through the copy constructor, so the clone has the same list-sharing rules. Callers
		/// must cast the returned object.
		/// </summary>
		public override object Clone() {
			var tmp = new CharacterParam(this);
			return tmp;
		}

	}

	/// <summary>
	/// 状態異常、バフデバフなどのパラメータをまとめたクラス
	/// </summary>
	[System.Serializable]
	public class ConditionParam {
		[HeaderAttribute("バフデバフマークid")]
		public ConditionKind condition_id;
		[HeaderAttribute("用途")]
		public UsePurposeType use_purpose;
		[HeaderAttribute("効果量")]
		public int condition_power			= 0;
		[HeaderAttribute("状態異常、バフデバフのターン数")]
		public int condition_turn			= 0;
		[HeaderAttribute("成功率")]
		public int condition_rate			= 100;

		// The condition table (ConditionParamObj, keyed by m_conditionKind) uses the same class.
		public ConditionKind		m_conditionKind;	//!< 種類
		public BuffDeBuffType		m_type;				//!< バフ、デバフ区分
		public int					m_resist;			//!< 耐性の添字 (ConditionResistParameter.condition_resist)
		public ConditionAddType		m_addType;			//!< 重ね掛けの扱い
		public DecrementType		m_decrement_type;	//!< ターンを減らす時機
		public IconRenderType		icon_type;			//!< アイコンの数値表示
		public bool					m_isHitEffectType;	//!< ターン毎にダメージを与えるか
		public int					ai_condition_priority;	//!< 敵AIの評価値
		public ConditionParam() {
		}

		public ConditionParam Clone() {
			// MemberwiseClone copies each field as it is, so any reference-typed field would be
			// shared between the copies.
			return (ConditionParam)this.MemberwiseClone();
		}
	}

	/// <summary> キャラ弱点パラメータ </summary>
	[System.Serializable]
	public class WeaknessParam {
		[HeaderAttribute("弱点属性")]
		public AttackAttribyute weaknes;
		[HeaderAttribute("弱点係数")]
		public float waknes_power				= 0;	//	弱点係数
	}

	/// <summary> ユニット所持スキルパラメータ </summary>
	public class SkillParameterBase {
	}

	/// <summary> ユニットパーティ情報 </summary>
	[System.Serializable]
	public class CharacterParty {
		/// <summary> ユニット情報リスト </summary>
		public List<CharacterParam> param_list		= new List<CharacterParam>();
		
		/// <summary>
		/// Default value for new parties. The serialized inspector value takes its place.
		/// </summary>
		[HeaderAttribute("自動回復パーセント")]
		public float AutoHealingPercent				= 5.0f;
	}
}


[System.Serializable]
public class TargetPriority {
	public int rate;
	public TargetPriorityState pri_state;
	public bool HighState = true;
}

/// <summary>
/// Colour settings asset with no logic. Every value comes from the asset's serialized data.
/// </summary>
[System.Serializable]
public class DamageNumberColor : ScriptableObject {
	/// <summary> プレイヤー色 </summary>
	public Color PlayerGaugeColor;
	public Color PlayerGaugeColorBottm;

	/// <summary> プレイヤーのダメージを受けた時の色 </summary>
	public Color PlayerGaugeDamageColor;
	/// <summary> 敵色 </summary>
	[Space(5)]
	[SerializeField]
	public Color EnemyGaugeColor;
	public Color EnemyGaugeColorBottm;
	/// <summary> 敵がダメージを受けた時の色 </summary>
	public Color EnemyGaugeDamageColor;
	/// <summary> 効果はバツグンだ! </summary>
	[Space(5)]
	[SerializeField]
	public Color GoodDamageColor;
	public Color GoodDamageColorBottm;
	/// <summary> スキルをヒットさせた時の色 </summary> 
	[Space(5)]
	[SerializeField]
	public Color NormalDamageColor;
	public Color NormalDamageColorBottm;

	/// <summary> ザコ相手に強い攻撃を打った時の色 </summary> 
	[SerializeField]
	[Space(5)]
	public Color BadDamageColor;
	public Color BadDamageColorBottm;

	/// <summary> 見かけ上のオーバーキル時の色 </summary> 
	public Color OverKillDamageColor;
	public Color OverKillDamageColorBottm;

	/// <summary> 回復はこっちの色 </summary> 
	[SerializeField]
	[Space(5)]
	public Color HealingColor;
	public Color HealingColorBottm;

	public Color HitNumberColorTop;
	public Color HitNumberColorBottom;
	public Color HitStringColorTop;
	public Color HitStringColorBottom;

	[Space(5)]
	[SerializeField]
	public Color ConditionKillerCollorTop;
	public Color ConditionKillerCollorBottom;
	[SerializeField]
	[Space(5)]
	public Color KillerCollorTop;
	public Color KillerCollorBottom;
}

namespace BattleParam {

	/// <summary> ダイアログパラメータ </summary>
	[Serializable]
	public class DialogueParam : ScriptableObject {
		/// <summary>
		/// Serialized text entries held on a ScriptableObject asset.
		/// </summary>
		public List<TextData> DebugParamList = new List<TextData>();
	}
}
