/// <summary>
/// オートスキルの効果種別 (AbilityData.kind, numbered as GameDefine.AUTO_SKILL_KIND)
/// </summary>
public enum ABILITY_PARAM_TYPE
{
	/// <summary>
	/// Values are stored as AbilityData.kind, so a number must not change once data uses it. The
	/// ten-thousands digit gives the group: 1 flat stat, 2 gain type, 3 wait time, 4 element damage
	/// taken, 5 resistance, 6 enchant, 7 healing and condition rate.
	/// </summary>
	kUP_HP									= 10001,	//!< 体力上昇
	kUP_ATTACK								= 10002,	//!< 攻撃力上昇
	kUP_DEFENSE								= 10003,	//!< 防御力上昇
	kUP_SPEED								= 10004,	//!< 速さ上昇
	kUP_CRITICAL_RATE						= 10005,	//!< クリティカル率上昇
	kUP_CRITICAL_POWER						= 10006,	//!< クリティカルダメージ上昇

	kUP_GAIN_ATTACK							= 20001,	//!< 増加タイプ攻撃上昇
	kUP_GAIN_DEFENSE						= 20002,	//!< 増加タイプ防御上昇
	kUP_GAIN_SPEED							= 20003,	//!< 増加タイプ速さ上昇
	kUP_GAIN_CRITICAL_RATE					= 20004,	//!< 増加タイプクリティカル率上昇
	kUP_GAIN_CRITICAL_POWER					= 20005,	//!< 増加タイプクリティカルダメージ上昇

	kDOWN_WAIT								= 30001,	//!< 待機時間減少

	/// <summary>
	/// The last digit runs fire, water, wind, shine, dark, the same order as 64001–64005 and
	/// ConditionKind 44–48.
	/// </summary>
	kDOWN_FIRE								= 40001,	//!< 炎被ダメージ低下
	kDOWN_WATER								= 40002,	//!< 水被ダメージ低下
	kDOWN_WIND								= 40003,	//!< 風被ダメージ低下
	kDOWN_SHINE								= 40004,	//!< 光被ダメージ低下
	kDOWN_DARK								= 40005,	//!< 闇被ダメージ低下

	/// <summary>
	/// Most resistances sit 10000 below the enchant they resist, e.g. kUP_RESIST_BURN 50702 against
	/// kENCHANT_TURN_BURN 60702.
	/// </summary>
	kUP_RESIST_ATTACK						= 50112,	//!< 攻撃力低下抵抗率上昇
	kUP_RESIST_DEFENSE						= 50122,	//!< 防御力低下抵抗率上昇
	kUP_RESIST_SLOW							= 50132,	//!< 速さ低下抵抗率上昇
	kUP_RESIST_CRITICAL_RATE				= 50142,	//!< クリティカル率低下抵抗率上昇
	kUP_RESIST_CRITICAL_POWER				= 50152,	//!< クリティカルダメージ低下抵抗率上昇
	kUP_RESIST_ATTACK_DAMAGE				= 50212,	//!< 与ダメージ低下抵抗率上昇
	kUP_RESIST_DEFENSE_DAMAGE				= 50221,	//!< 被ダメージ上昇抵抗率上昇
	kUP_RESIST_DEFENSE_CRITICAL_RATE		= 50231,	//!< 被クリティカル率上昇抵抗率上昇
	kUP_RESIST_MISS							= 50301,	//!< ミス率上昇抵抗率上昇
	kUP_RESIST_GUARD						= 50305,	//!< ガード不可抵抗率上昇
	kUP_RESIST_HEALING						= 50402,	//!< 回復無効抵抗率上昇
	kUP_RESIST_REVIVAL						= 50404,	//!< 復活無効抵抗率上昇
	kUP_RESIST_WEAKENED						= 50501,	//!< 弱化抵抗率上昇
	kUP_RESIST_BUFF							= 50502,	//!< バフ無効抵抗率上昇
	kUP_RESIST_WAIT							= 50601,	//!< 待機時間増加抵抗率上昇
	kUP_RESIST_POISON						= 50701,	//!< 毒抵抗率上昇
	kUP_RESIST_BURN							= 50702,	//!< 炎症抵抗率上昇
	kUP_RESIST_BOMB							= 50703,	//!< 爆弾抵抗率上昇
	kUP_RESIST_DEAD							= 50704,	//!< 即死抵抗率上昇
	kUP_RESIST_DEAD_COUNTDOWN				= 50705,	//!< カウントダウン抵抗率上昇
	kUP_RESIST_PROVOCATION					= 50801,	//!< 挑発抵抗率上昇
	kUP_RESIST_SILENCE						= 50802,	//!< 沈黙抵抗率上昇
	kUP_RESIST_CONFUSION					= 50803,	//!< 混乱抵抗率上昇
	kUP_RESIST_kCHARM						= 50804,	//!< 魅了抵抗率上昇
	kUP_RESIST_STUN							= 50901,	//!< 麻痺抵抗率上昇
	kUP_RESIST_SLEEP						= 50902,	//!< 睡眠抵抗率上昇
	kUP_RESIST_CURSE						= 50903,	//!< 呪い抵抗率上昇
	kUP_RESIST_FREEZE						= 50904,	//!< 凍結抵抗率上昇
	kUP_RESIST_AUTO_SKILL					= 51001,	//!< AUTOスキル無効抵抗率上昇
	kUP_RESIST_STEAL_BUFF					= 51101,	//!< バフ強奪抵抗率上昇
	kUP_RESIST_DEBUFF						= 51102,	//!< デバフ転換抵抗率上昇
	kUP_RESIST_NOW_BOMB						= 51201,	//!< 爆弾強化抵抗率上昇
	kUP_RESIST_ALL_DEBUFF					= 59902,	//!< 全デバフ抵抗率上昇

	/// <summary>
	/// In an up/down pair, a last digit of 1 helps its bearer and 2 hurts, e.g. 60221 lowers damage
	/// taken and 60222 raises it.
	/// </summary>
	kENCHANT_TURN_ATTACK_UP					= 60111,	//!< 攻撃力上昇
	kENCHANT_TURN_ATTACK					= 60112,	//!< 攻撃力低下
	kENCHANT_TURN_DEFENSE_UP				= 60121,	//!< 防御力上昇
	kENCHANT_TURN_DEFENSE					= 60122,	//!< 防御力低下
	kENCHANT_TURN_HASTE						= 60131,	//!< 速さ上昇
	kENCHANT_TURN_SLOW						= 60132,	//!< 速さ低下
	kENCHANT_TURN_CRITICAL_RATE_UP			= 60141,	//!< クリティカル率上昇
	kENCHANT_TURN_CRITICAL_RATE				= 60142,	//!< クリティカル率低下
	kENCHANT_TURN_CRITICAL_POWER_UP			= 60151,	//!< クリティカルダメージ上昇
	kENCHANT_TURN_CRITICAL_POWER			= 60152,	//!< クリティカルダメージ低下
	kENCHANT_TURN_ATTACK_DAMAGE_UP			= 60211,	//!< 与ダメージ上昇
	kENCHANT_TURN_ATTACK_DAMAGE				= 60212,	//!< 与ダメージ低下
	kENCHANT_TURN_DEFENSE_DAMAGE			= 60221,	//!< 被ダメージ低下
	kENCHANT_TURN_DEFENSE_DAMAGE_UP			= 60222,	//!< 被ダメージ上昇
	kENCHANT_TURN_DEFENSE_CRITICAL_RATE		= 60231,	//!< 被クリティカル率低下
	kENCHANT_TURN_DEFENSE_CRITICAL_RATE_UP	= 60232,	//!< 被クリティカル率上昇
	kENCHANT_TURN_MISS_UP					= 60301,	//!< ミス率アップ
	kENCHANT_TURN_DAMAGE_NOT				= 60302,	//!< 被ダメージ無効
	kENCHANT_TURN_SHIELD					= 60303,	//!< 攻撃無効
	kENCHANT_TURN_GUARD						= 60304,	//!< ガード付与
	kENCHANT_TURN_GUARD_NOT					= 60305,	//!< ガード不可
	kENCHANT_TURN_GUTS						= 60306,	//!< 根性付与
	kENCHANT_TURN_HEALING					= 60401,	//!< 徐々に回復付与
	kENCHANT_TURN_HEALING_NOT				= 60402,	//!< 回復無効
	kENCHANT_TURN_HEALING_RESERVE			= 60403,	//!< 復活予約
	kENCHANT_TURN_REVIVAL					= 60404,	//!< 復活無効
	kENCHANT_TURN_WEAKENED					= 60501,	//!< 弱化
	kENCHANT_TURN_BUFF						= 60502,	//!< バフ無効
	kENCHANT_TURN_DEBUFF					= 60503,	//!< デバフ無効
	kENCHANT_TURN_POISON					= 60701,	//!< 毒付与
	kENCHANT_TURN_BURN						= 60702,	//!< 炎症付与
	kENCHANT_TURN_BOMB						= 60703,	//!< 爆弾付与
	kENCHANT_TURN_DEAD						= 60704,	//!< 瀕死付与
	kENCHANT_TURN_COUNTER_ATTACK			= 60706,	//!< カウンター付与
	kENCHANT_TURN_DAMAGE_REFLECTION			= 60707,	//!< ダメージ反射付与
	kENCHANT_TURN_PROVOCATION				= 60801,	//!< 挑発付与
	kENCHANT_TURN_SILENCE					= 60802,	//!< 沈黙付与
	kENCHANT_TURN_CONFUSION					= 60803,	//!< 混乱付与
	kENCHANT_TURN_CHARM						= 60804,	//!< 魅了付与
	kENCHANT_TURN_STUN						= 60901,	//!< 麻痺付与
	kENCHANT_TURN_SLEEP						= 60902,	//!< 睡眠付与
	kENCHANT_TURN_CURSE						= 60903,	//!< 呪い付与
	kENCHANT_TURN_FREEZE					= 60904,	//!< 凍結付与
	kENCHANT_TURN_AUTO_SKILL				= 61001,	//!< AUTOスキル無効付与
	/// <summary>
	/// The 64xxx kinds raise damage taken by attribute, while 4xxxx lower it.
	/// </summary>
	kENCHANT_ATTRIBUTE_DEFENSE_UP_FIRE		= 64001,	//!< 炎被ダメージ上昇
	kENCHANT_ATTRIBUTE_DEFENSE_UP_WATER		= 64002,	//!< 水被ダメージ上昇
	kENCHANT_ATTRIBUTE_DEFENSE_UP_WIND		= 64003,	//!< 風被ダメージ上昇
	kENCHANT_ATTRIBUTE_DEFENSE_UP_SHINE		= 64004,	//!< 光被ダメージ上昇
	kENCHANT_ATTRIBUTE_DEFENSE_UP_DARK		= 64005,	//!< 闇被ダメージ上昇

	kUP_HEALING								= 70001,	//!< 回復力上昇
	kUP_CONDITION							= 70002,	//!< 状態変化成功率上昇
}
