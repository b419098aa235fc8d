/*
 * Serializable data holders for battle setup. They describe a PVP enemy's costume and weapon with
 * their symbols and skill levels, the motion data a character uses for attacks, finishers, passive
 * and other skills, and a wait time per character number. The types hold no logic and are filled
 * and read by other code.
 */
namespace BattleParam
{
	/// <summary>
	/// PVPキャラクター
	/// </summary>
	[System.Serializable]
	public class CharacterEnemyPvp
	{
		public int					costume_id					=0;	//!< コスチュームID
		public int					costume_lv					=0;	//!< コスチュームレベル
		public int					costume_rarity				=0;	//!< コスチュームレアリティ
		/// <summary>
		/// The symbol list and the skill level list are separate lists, and nothing here ties their
		/// lengths or order together.
		/// </summary>
		public System.Collections.Generic.List<SymbolParam>	costume_symbol	=new System.Collections.Generic.List<SymbolParam>();	//!< コスチュームシンボル
		public System.Collections.Generic.List<int>			costume_level_list	=new System.Collections.Generic.List<int>();			//!< コスチュームスキルのレベル

		public int					weapon_id					=0;	//!< 武器ID
		public int					weapon_lv					=0;	//!< 武器レベル
		public int					weapon_rarity				=0;	//!< 武器レアリティ
		public System.Collections.Generic.List<SymbolParam>	weapon_symbol	=new System.Collections.Generic.List<SymbolParam>();	//!< 武器シンボル
		public System.Collections.Generic.List<int>			weapon_level_list	=new System.Collections.Generic.List<int>();			//!< 武器スキルのレベル
	}

	/// <summary>
	/// バトルステータス
	/// </summary>
	[System.Serializable]
	public class BattleParameter
	{
		public MotionParamClass																attack_param;	//!< 戦闘開始から攻撃するまでのモーションのデータ
		public MotionParamClass																kizuna_attack_param;	//!< 必殺技のモーションデータ
		public MotionParamClass																main_kizuna_attack_param;	//!< キャラクターごとの必殺技のモーションデータ
		public PassiveActionSkillMotionParam												passive_param;					//!< パッシブスキルのモーションデータ
		/// <summary>
		/// Only the list starts non-null; the four single motion fields have no initializer, so
		/// they stay null until assigned.
		/// </summary>
		public System.Collections.Generic.List<MotionParamClass>							skill_list	=new System.Collections.Generic.List<MotionParamClass>();	//!< スキルのモーションデータのリスト
	}

	/// <summary>
	/// 控え待ち時間
	/// </summary>
	[System.Serializable]
	public class BackupWaitTimeParam
	{
		public int					character_number			=0;	//!< キャラクター番号
		/// <summary>
		/// Both values default to zero on an instance that sets neither.
		/// </summary>
		public int					wait_time					=0;	//!< 待ち時間
	}
}
