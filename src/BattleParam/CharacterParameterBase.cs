using UnityEngine;

namespace BattleParam
{
	/// <summary>
	/// キャラの基礎パラメータ
	/// The stats that characters, memoria and abilities have in common.
	/// </summary>
	[System.Serializable]
	public class CharacterParameterBase
	{
		/// <summary>
		/// Saved through this field because Unity serializes fields, not properties such as the
		/// virtual max_hp_.
		/// </summary>
		[SerializeField]
		int max_hp_value_;
		public int		attack_;				//!< 攻撃力
		public int		defense_;				//!< 防御力
		public int		speed_;					//!< 速さ
		public float	penetration_;			//!< 貫通率
		public float	guard_rate_;			//!< ガード率
		public float	critical_rate_;			//!< クリティカル率
		public float	critical_power_;		//!< クリティカルダメージ
		public int		height_;				//!< 身長
		/// <summary>
		/// E.g. 30 with a max HP of 2000 marks 600 HP.
		/// </summary>
		public int		pinch_hp_;				//!< ピンチとみなすHP (最大HPの%)
		public ConditionResistParameter	condition_resist_parameter	= new ConditionResistParameter();	//!< 状態異常耐性
		public AttributeResistParameter	attribute_resist_parameter	= new AttributeResistParameter();	//!< 属性耐性

		public CharacterParameterBase() {
		}

		/// <summary> コピーコンストラクタ (the resist tables are copied, not shared) </summary>
		public CharacterParameterBase( CharacterParameterBase in_data ) {
			// Copies the field, not max_hp_, so an override of that property does not run during
			// copying.
			max_hp_value_		= in_data.max_hp_value_;
			attack_				= in_data.attack_;
			defense_			= in_data.defense_;
			speed_				= in_data.speed_;
			penetration_		= in_data.penetration_;
			guard_rate_			= in_data.guard_rate_;
			critical_rate_		= in_data.critical_rate_;
			critical_power_		= in_data.critical_power_;
			height_				= in_data.height_;
			pinch_hp_			= in_data.pinch_hp_;
			condition_resist_parameter	= in_data.condition_resist_parameter.Clone();
			attribute_resist_parameter	= in_data.attribute_resist_parameter.Clone();
		}

		/// <summary> 最大HP </summary>
		public virtual int max_hp_ {
			get { return max_hp_value_; }
			set { max_hp_value_ = value; }
		}

		public virtual object Clone() {
			return new CharacterParameterBase(this);
		}
	}
}
