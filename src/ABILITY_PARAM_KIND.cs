/// <summary>
/// オートスキルの発動条件 (TriggerData.type, numbered as GameDefine.AUTO_SKILL_TRIGGER)
/// </summary>
public enum ABILITY_PARAM_KIND
{
	/// <summary>
	/// Values are what TriggerData.type stores, so changing a number changes what existing trigger
	/// data means.
	/// </summary>
	kNONE						= 0,	//!< 未設定
	kNOT						= 1,	//!< 条件なし
	kSELF_HP_DOWN				= 101,	//!< HPが以下のとき
	kSELF_HP_UP					= 102,	//!< HPが以上のとき
	kPARTY_MEMBER_UP			= 103,	//!< 味方生存数
	kPARTY_DEATH_UP				= 104,	//!< 味方死亡数
	kENEMY_MEMBER_UP			= 105,	//!< 敵生存数
	kENEMY_DEATH_UP				= 106,	//!< 敵死亡数
	kSELF_ACTION				= 201,	//!< 行動回数
	kSELF_DEFENSE_DAMAGE_ONE	= 202,	//!< 被ダメージ回数が一定以上
	kSELF_DEFENSE_DAMAGE		= 203,	//!< ダメージを受けた回数
	kSELF_DEATH					= 204,	//!< 戦闘不能になった時
	kPARTY_DEATH				= 205,	//!< 味方が死亡した時
	kENEMY_DEATH				= 206,	//!< 敵が死亡した時
	kSELF_ATTACK				= 207,	//!< このスキル攻撃が実施された時
	kBATTLE_START				= 208,	//!< 戦闘開始時
	/// <summary>
	/// 9999 sits outside both the 1xx and the 2xx trigger ranges.
	/// </summary>
	kNOT_LEADER					= 9999,	//!< リーダー以外が持つリーダースキル (AbilityController.SetAbility)
}
