/// <summary>
/// 状態異常、バフデバフの種類
/// The number of each kind is also its slot in ConditionResistParameter.condition_resist (see
/// AbilityController.SetAbilityParamTurn), its text key ("condition_" + number) and the base of
/// the ability kinds 90000 + number and 110000 + number. The second names are those of the
/// effect table in EffectsParam.
/// </summary>
public enum ConditionKind
{
	kNONE							= 0,	//!< なし
	/// <summary>
	/// 1 is unused; the numbers double as resist slots, text keys and ability kinds, so none may be
	/// renumbered.
	/// </summary>
	kATTACK_UP						= 2,	//!< 攻撃力上昇
	kATTACK_DOWN					= 3,	//!< 攻撃力低下
	kDEFENSE_UP						= 4,	//!< 防御力上昇
	kDEFENSE_DOWN					= 5,	//!< 防御力低下
	kSPEED_UP						= 6,	//!< 速さ上昇
	kSPEED_DOWN						= 7,	//!< 速さ低下
	kCRITICAL_RATE_UP				= 8,	//!< クリティカル率上昇
	kCRITICAL_RATE_DOWN				= 9,	//!< クリティカル率低下
	kCRITICAL_POWER_UP				= 10,	//!< クリティカルダメージ上昇
	kCRITICAL_POWER_DOWN			= 11,	//!< クリティカルダメージ低下
	kATTACK_DAMAGE_UP				= 12,	//!< 与ダメージ上昇
	kATTACK_DAMAGE_DOWN				= 13,	//!< 与ダメージ低下
	kDEFENSE_DAMAGE_UP				= 14,	//!< 被ダメージ上昇
	kDEFENSE_DAMAGE_DOWN			= 15,	//!< 被ダメージ低下
	kDEFENSE_CRITICAL_RATE_UP		= 16,	//!< 被クリティカル率上昇
	kDEFENSE_CRITICAL_RATE_DOWN		= 17,	//!< 被クリティカル率低下
	kBLIND							= 18,	//!< ミス率上昇
	kDEFENSE_DAMAGE_INVALID			= 19,	//!< 被ダメージ無効
	kSHIELD							= 20,	//!< 攻撃無効
	kGUARD_ALWAYS					= 21,	//!< 確定ガード
	kGUARD_IMPOSSIBLE				= 22,	//!< ガード不可
	kGUTS							= 23,	//!< 不屈
	kAUTO_HEALING					= 24,	//!< 自動回復
	kHEALING_INVALID				= 25,	//!< 回復無効
	kREVIVAL_RESERVE				= 26,	//!< 復活予約
	kREVIVAL_INVALID				= 27,	//!< 復活無効
	kWEAKENING						= 28,	//!< 弱化
	kBUFF_INVALID					= 29,	//!< バフ無効
	kDEBUFF_INVALID					= 30,	//!< デバフ無効
	kWAIT_TIME_UP					= 31,	//!< 待機時間増加
	kWAIT_TIME_DOWN					= 32,	//!< 待機時間減少
	kPOISON							= 33,	//!< 毒
	kBURN							= 34,	//!< 炎症
	kBOMB							= 35,	//!< 爆弾
	kDEAD							= 36,	//!< 即死
	kDEAD_COUNTDOWN					= 37,	//!< 同時戦闘不能カウントダウン
	kCOUNTER_ATTACK					= 38,	//!< 反撃
	kREFLECT_DAMAGE					= 39,	//!< ダメージ反射
	kPROVOCATION					= 40,	//!< 挑発
	kSILENCE						= 41,	//!< 沈黙
	kCONFUSION						= 42,	//!< 混乱
	kCHARM							= 43,	//!< 魅了
	/// <summary>
	/// 44–48 must stay consecutive and in Attribute order for the kHEATRESIST_DOWN offset to land
	/// on them.
	/// </summary>
	kATTRIBUTE_DEFENSE_UP_FIRE		= 44,	//!< 炎被ダメージ上昇
	kATTRIBUTE_DEFENSE_UP_WATER		= 45,	//!< 水被ダメージ上昇
	kATTRIBUTE_DEFENSE_UP_WIND		= 46,	//!< 風被ダメージ上昇
	kATTRIBUTE_DEFENSE_UP_SHINE		= 47,	//!< 光被ダメージ上昇
	kATTRIBUTE_DEFENSE_UP_DARK		= 48,	//!< 闇被ダメージ上昇
	kSTUN							= 49,	//!< 麻痺
	kSLEEP							= 50,	//!< 睡眠
	kCURSE							= 51,	//!< 呪い
	kFREEZE							= 52,	//!< 凍結
	kAUTOSKILL_INVALID				= 53,	//!< AUTOスキル無効
	CONV_BUFF						= 54,	//!< バフ効果転換
	CNV_DEBUFF						= 55,	//!< デバフ効果転換
	kBOMB_BOOT						= 56,	//!< 爆弾強化
	kCHAIN_POINT_DOWN				= 57,	//!< チェインポイント減少
	/// <summary>
	/// 58–60 are group kinds, covering all buffs, all debuffs, or both.
	/// </summary>
	kALL_BUFF						= 58,	//!< 全バフ
	kALL_DEBUFF						= 59,	//!< 全デバフ
	kALL_BUFF_DEBUFF				= 60,	//!< 全バフデバフ

	/// <summary>
	/// The attribute damage conditions follow in Attribute order from here, so
	/// kHEATRESIST_DOWN + (int)Attribute.Fire is kATTRIBUTE_DEFENSE_UP_FIRE (DamageCalculation).
	/// </summary>
	kHEATRESIST_DOWN				= kATTRIBUTE_DEFENSE_UP_FIRE - 1,

	/// <summary>
	/// These second names share values with the first, so a switch may use only one name per value,
	/// and ToString may print either name.
	/// </summary>
	WEAP_STRONG						= kATTACK_UP,
	WEAK_ATK_DOWN					= kATTACK_DOWN,
	DEF_STRONG						= kDEFENSE_UP,
	WEAK_DEF_DOWN					= kDEFENSE_DOWN,
	SPEED_STRONG					= kSPEED_UP,
	WEAK_SPEED_DOWN					= kSPEED_DOWN,
	CRITICAL_STRONG					= kCRITICAL_RATE_UP,
	WEAK_C_PER_DOWN					= kCRITICAL_RATE_DOWN,
	POWER_STRONG					= kCRITICAL_POWER_UP,
	WEAK_C_DAM_DOWN					= kCRITICAL_POWER_DOWN,
	WEAK_ATK_STRONG					= kATTACK_DAMAGE_UP,
	DAMPLUS_SELF_DOWN				= kATTACK_DAMAGE_DOWN,
	WEAK_DEF_STRONG					= kDEFENSE_DAMAGE_UP,
	DEF_DOWN						= kDEFENSE_DAMAGE_DOWN,
	WEAK_C_PER_UP					= kDEFENSE_CRITICAL_RATE_UP,
	DEF_C_PER_DOWN					= kDEFENSE_CRITICAL_RATE_DOWN,
	WEAP_WEAK_ATK_NULL				= kBLIND,
	DEF_WK_DAM_NULL					= kDEFENSE_DAMAGE_INVALID,
	GUARD_NONE						= kSHIELD,
	COMP_GUARD						= kGUARD_ALWAYS,
	GUARD_NULL						= kGUARD_IMPOSSIBLE,
	GUTS							= kGUTS,
	AUTOHEAL						= kAUTO_HEALING,
	HEAL_NULL						= kHEALING_INVALID,
	RESURRECTION					= kREVIVAL_RESERVE,
	RESURRECTION_NULL				= kREVIVAL_INVALID,
	WEAK_COND_NULL					= kWEAKENING,
	STRONG_COND_NULL				= kBUFF_INVALID,
	WEAK_COND_STRONG				= kDEBUFF_INVALID,
	WAIT_TIME_WELL					= kWAIT_TIME_UP,
	WAIT_TIME						= kWAIT_TIME_DOWN,
	POISON							= kPOISON,
	BURN							= kBURN,
	BOMB							= kBOMB,
	DEATH							= kDEAD,
	DEAD_COUNT_DOWN					= kDEAD_COUNTDOWN,
	COUNTER_ATTACK					= kCOUNTER_ATTACK,
	REFLECT_DAM						= kREFLECT_DAMAGE,
	TAUNTS							= kPROVOCATION,
	SILENCE							= kSILENCE,
	CONFUSION						= kCONFUSION,
	CHARM							= kCHARM,
	PARALYSIS						= kSTUN,
	SLEEP							= kSLEEP,
	CURSE							= kCURSE,
	FREEZE							= kFREEZE,
	NO_REPEAT_ACTION				= kAUTOSKILL_INVALID,
	STRENGTHEN_BOMB					= kBOMB_BOOT,
	CHAIN_POINT_REDUCE				= kCHAIN_POINT_DOWN,
	RIGHT_ALL_BUFF					= kALL_BUFF,
	LEFT_ALL_DEBUFF					= kALL_DEBUFF,
	RESET_ABILITY_ALL				= kALL_BUFF_DEBUFF,
}
