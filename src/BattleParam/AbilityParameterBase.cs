namespace BattleParam
{
	/// <summary>
	/// オートスキルによるパラメータ補正
	/// What AbilityController adds to a character's stats, with the counters its triggers read.
	/// </summary>
	[System.Serializable]
	public class AbilityParameterBase : CharacterParameterBase
	{
		public int wait_time_;		//!< 待機時間補正
		public int recovery_;		//!< 回復力補正
		public int condition_;		//!< 状態変化成功率補正
		public int drop_stone;		//!< ドロップ石補正
		public int drop_coin;		//!< ドロップコイン補正
		public int action_count_;	//!< 行動回数
		public int damage_count_;	//!< 被ダメージ回数

		public AbilityParameterBase() {
		}

		/// <summary>
		/// Base copies the shared stats first; a field added to this class must be copied here too,
		/// or Clone, which uses this constructor, loses it.
		/// </summary>
		public AbilityParameterBase( AbilityParameterBase in_data ) : base(in_data) {
			wait_time_		= in_data.wait_time_;
			recovery_		= in_data.recovery_;
			condition_		= in_data.condition_;
			drop_stone		= in_data.drop_stone;
			drop_coin		= in_data.drop_coin;
			action_count_	= in_data.action_count_;
			damage_count_	= in_data.damage_count_;
		}

		public override object Clone() {
			return new AbilityParameterBase(this);
		}
	}
}
