/*
 * Holds the prefab references and timing values for battle visual effects as a ScriptableObject
 * asset whose public fields are filled in the inspector. Most status-condition prefabs come in
 * pairs: a one-shot effect and a looping one. On its first call, GetBattleeffectParamDictionary
 * joins them into a lookup from ConditionKind to a BattleEffectParam. Each entry holds the prefab
 * and a sound name, and lasting conditions also get the loop prefab and a head or center anchor.
 * The lookup copies the field values at that moment, so the prefab fields must be assigned before
 * the first call. The death, guard, aura, heal and timing fields are not part of that lookup and
 * are only reachable as fields.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EffectsParam : ScriptableObject
{
        /// <summary>
        /// Private and without SerializeField, so Unity does not save it with the asset. It stays
        /// null until GetBattleeffectParamDictionary first runs DictionaryInitialization. After
        /// that, one instance is handed to every caller.
        /// </summary>
        private Dictionary<ConditionKind, BattleEffectParam> battleeffect_param_dic_; //自動生成
        /// <summary>
        /// Player defeat prefab; like enemyDead and bossDead it has no ConditionKind entry, so
        /// nothing in the dictionary depends on it.
        /// </summary>
        public GameObject playerDead;
        
        /// <summary>
        /// Space(10) inserts a 10-pixel gap above the field in the inspector; a public field is
        /// serialized by Unity with or without SerializeField.
        /// </summary>
        [Space(10)][SerializeField] public GameObject enemyDead;                      // 敵が倒れるエフェクト
        /// <summary>
        /// Boss defeat prefab, kept apart from enemyDead so the two can differ; the boss* timing
        /// fields further down are likewise separate from the enemy* ones.
        /// </summary>
        [Space(10)][SerializeField] public GameObject bossDead;                       // ボスが倒れるエフェクト
        
        
        /// <summary>
        /// Guard and evade prefabs are not tied to any ConditionKind here; the guard-related
        /// dictionary entries use eff_guard_always and eff_guard_invalid instead.
        /// </summary>
        [Space(10)][SerializeField] public GameObject guard;                          // ガードエフェクト
        [Space(10)][SerializeField] public GameObject avoid;                          // 回避エフェクト 
        /// <summary>
        /// Fever aura for the player side; the enemy counterpart on the next line has no Space
        /// attribute, so the two sit together in the inspector.
        /// </summary>
        [Space(10)][SerializeField] public GameObject ferver_aura_player;             // フィーバー時オーラ（プレイヤー） 
        public GameObject ferver_aura_enemy;             // フィーバー時オーラ（エネミー）

        /// <summary>
        /// buff_up, buff_down, eff_healing, eff_revive and eff_buff_remove have no dictionary
        /// entry, while eff_auto_healing and eff_healing_invalid back the AUTOHEAL and HEAL_NULL
        /// entries as one-shots without a loop prefab.
        /// </summary>
        [Space(10)][SerializeField] public GameObject buff_up;                        // バフ成功
        public GameObject buff_down;                      // デバフ成功
        public GameObject eff_auto_healing;               // 自動回復エフェクト
        public GameObject eff_healing;                    // 回復エフェクト
        public GameObject eff_revive;                     // 蘇生エフェクト
        public GameObject eff_healing_invalid;            // 回復効果無しエフェクト
        public GameObject eff_buff_remove;
        /// <summary>
        /// Ability-change prefabs can back more than one ConditionKind: eff_attack_up serves both
        /// WEAP_STRONG and WEAK_ATK_STRONG, and eff_attack_down serves both WEAK_ATK_DOWN and
        /// DAMPLUS_SELF_DOWN. Replacing one of these prefabs therefore changes the visuals of both
        /// conditions.
        /// </summary>
        [Space(10)][SerializeField] public GameObject eff_attack_up;                  // 能力変化エフェクト
        public GameObject eff_attack_down;                // 能力変化エフェクト
        public GameObject eff_defence_up;                 // 能力変化エフェクト
        public GameObject eff_defence_down;               // 能力変化エフェクト
        public GameObject eff_speed_up;                   // 能力変化エフェクト
        public GameObject eff_speed_down;                 // 能力変化エフェクト
        public GameObject eff_critical_rate_up;           // 能力変化エフェクト
        public GameObject eff_critical_rate_down;         // 能力変化エフェクト
        public GameObject eff_critical_power_up;          // 能力変化エフェクト
        public GameObject eff_critical_power_down;        // 能力変化エフェクト
        /// <summary>
        /// eff_attack_damage_up and eff_attack_damage_down have no dictionary entry; the
        /// defense-damage and defense-critical-rate pairs that follow do.
        /// </summary>
        public GameObject eff_attack_damage_up;           // 能力変化エフェクト
        public GameObject eff_attack_damage_down;         // 能力変化エフェクト
        /// <summary>
        /// Back WEAK_DEF_STRONG and DEF_DOWN respectively; like every ability-change entry they
        /// carry only a one-shot prefab and a sound name, with no loop prefab or anchor.
        /// </summary>
        public GameObject eff_defense_damage_up;          // 能力変化エフェクト
        public GameObject eff_defense_damage_down;        // 能力変化エフェクト
        public GameObject eff_defence_critical_rate_up;   // 能力変化エフェクト
        public GameObject eff_defence_critical_rate_down; // 能力変化エフェクト

        /// <summary>
        /// One-shot prefabs for the nullify and guard conditions. Of these, only eff_guts has a
        /// loop partner; the GUTS entry stores it in effect_gameobject_loop with a head anchor.
        /// </summary>
        public GameObject eff_attack_damage_invalid;      // 与ダメ耐性無効化エフェクト
        public GameObject eff_defense_damage_invalid;     // 被ダメ耐性無効化エフェクト
        public GameObject eff_shield;                     // ダメージ無効化エフェクト
        public GameObject eff_guard_always;               // 確定ガードエフェクト
        public GameObject eff_guard_invalid;              // ガード効果無しエフェクト
        public GameObject eff_guts;                       // 不屈エフェクト
        public GameObject eff_guts_loop;                  // 不屈エフェクト

        /// <summary>
        /// From here on, each _loop field is paired with the one-shot field above it in a single
        /// dictionary entry. Every entry that sets a loop prefab also sets effect_position. Entries
        /// without one leave both at whatever BattleEffectParam declares as defaults.
        /// </summary>
        public GameObject eff_revival_reserve;            // 復活予約エフェクト
        public GameObject eff_revival_reserve_loop;       // 復活予約エフェクト
        public GameObject eff_revival_invalid;            // 復活予約無効化エフェクト
        public GameObject eff_revival_invalid_loop;       // 復活予約無効化エフェクト
        /// <summary>
        /// eff_weakend_down backs WEAK_COND_NULL as a one-shot only. eff_buff_invalid and
        /// eff_debuff_invalid_lopp back STRONG_COND_NULL and WEAK_COND_STRONG, each with a
        /// head-anchored loop.
        /// </summary>
        public GameObject eff_weakend_down;               // 弱体化効果無効化エフェクト
        public GameObject eff_buff_invalid;               // バフ効果無効化
        public GameObject eff_buff_invalid_loop;          // バフ効果無効化
        public GameObject eff_debuff_invalid;             // デバフ効果無効化
        public GameObject eff_debuff_invalid_lopp;        // デバフ効果無効化
        /// <summary>
        /// WAIT_TIME_WELL takes the up pair and WAIT_TIME the down pair; both entries use the same
        /// sound name and a head anchor, so only the prefabs tell them apart.
        /// </summary>
        public GameObject eff_wait_time_up;               // ゲージ増加
        public GameObject eff_wait_time_up_loop;          // ゲージ増加
        public GameObject eff_wait_time_down;             // ゲージ減少
        public GameObject eff_wait_time_down_loop;        // ゲージ減少
        /// <summary>
        /// Poison and burn are the only entries anchored at center; every other entry that sets a
        /// loop prefab uses head.
        /// </summary>
        public GameObject eff_poison;                     // 毒
        public GameObject eff_poison_loop;                // 毒
        public GameObject eff_burn;                       // 火傷
        public GameObject eff_burn_loop;                  // 火傷
        public GameObject eff_bomb;                       // 爆弾
        public GameObject eff_bomb_loop;                  // 爆弾
        /// <summary>
        /// Backs the DEATH entry as a one-shot with its own sound and no loop prefab or anchor.
        /// </summary>
        public GameObject eff_death;                      // 即死
        /// <summary>
        /// The DEAD_COUNT_DOWN pair, stored as one head-anchored entry.
        /// </summary>
        public GameObject eff_dead_countdown;             // 同時戦闘不能カウントダウン
        public GameObject eff_dead_countdown_loop;        // 同時戦闘不能カウントダウン
        /// <summary>
        /// From counter-attack down to the all-buff/debuff pairs, each one-shot/loop pair becomes
        /// one head-anchored entry. The names differ from their kinds in places: eff_stun backs
        /// PARALYSIS, eff_provocation backs TAUNTS and eff_autoskill_invalid backs
        /// NO_REPEAT_ACTION.
        /// </summary>
        public GameObject eff_counter_attack;             // 反撃
        public GameObject eff_counter_attack_loop;        // 反撃
        public GameObject eff_reflect_damage;             // ダメージ反射
        public GameObject eff_reflect_damage_loop;        // ダメージ反射
        public GameObject eff_provocation;                // 挑発
        public GameObject eff_provocation_loop;           // 挑発
        public GameObject eff_silence;                    // 沈黙
        public GameObject eff_silence_loop;               // 沈黙
        public GameObject eff_confusion;                  // 混乱
        public GameObject eff_confusion_loop;             // 混乱
        public GameObject eff_charm;                      // 魅了
        public GameObject eff_charm_loop;                 // 魅了
        public GameObject eff_stun;                       // 麻痺
        public GameObject eff_stun_loop;                  // 麻痺
        public GameObject eff_sleep;                      // 睡眠
        public GameObject eff_sleep_loop;                 // 睡眠
        public GameObject eff_curse;                      // 呪い
        public GameObject eff_curse_loop;                 // 呪い
        public GameObject eff_freeze;                     // 凍結
        public GameObject eff_freeze_loop;                // 凍結
        public GameObject eff_autoskill_invalid;          // スキル効果反復無効化
        public GameObject eff_autoskill_invalid_loop;     // スキル効果反復無効化
        /// <summary>
        /// eff_buff_shift and eff_debuff_shift back CONV_BUFF and CNV_DEBUFF and share one sound
        /// name.
        /// </summary>
        public GameObject eff_buff_shift;                 // バフ効果転換
        public GameObject eff_buff_shift_loop;            // バフ効果転換
        public GameObject eff_debuff_shift;               // デバフ効果転換
        public GameObject eff_debuff_shift_loop;          // デバフ効果転換
        /// <summary>
        /// Backs STRENGTHEN_BOMB, a separate entry from BOMB above, with its own sound name.
        /// </summary>
        public GameObject eff_bomb_boot;                  // 爆弾強化
        public GameObject eff_bomb_boot_loop;             // 爆弾強化
        public GameObject eff_chain_point_down;           // チェインポイント減少
        public GameObject eff_chain_point_down_loop;      // チェインポイント減少
        /// <summary>
        /// eff_all_buff backs RIGHT_ALL_BUFF, eff_all_debuff backs LEFT_ALL_DEBUFF, and
        /// eff_all_buff_debuff backs RESET_ABILITY_ALL, each with its loop partner.
        /// </summary>
        public GameObject eff_all_buff;                   // 全バフ階層
        public GameObject eff_all_buff_loop;              // 全バフ階層
        public GameObject eff_all_debuff;                 // 全デバフ階層
        public GameObject eff_all_debuff_loop;            // 全デバフ階層
        public GameObject eff_all_buff_debuff;            // 全バフ解除
        public GameObject eff_all_buff_debuff_loop;       // 全バフ解除

        /// <summary>
        /// The initializers only give defaults for a newly created asset; values saved in the asset
        /// replace them on load. Enemy defaults are 1.4 for the camera, 2 for the camera after
        /// drops, 0.4 to start the effect, 1.2 to remove it and 0.75 to remove the object.
        /// </summary>
        public float enemyDestroyCameraDelayTime = 1.4f;   // エネミー破壊演出後のカメラ演出
        /// <summary>
        /// Only the enemy group has a drop-camera delay; the boss group below has no counterpart
        /// field.
        /// </summary>
        public float enemyDestroyCameraDropDelayTime = 2f; // アイテムドロップ演出後のカメラ演出
        public float enemyEffectStartDelayTime = 0.4f;     // エネミー特殊消滅演出開始までの時間
        public float enemyEffectDestroyDelayTime = 1.2f;   // エネミー特殊消滅演出破棄までの時間
        public float enemyObjectDestroyDelayTime = 0.75f;  // エネミー破棄までの時間

        /// <summary>
        /// Boss timings have the same defaults as the enemy ones (1.4, 0.4, 1.2, 0.75) but are
        /// separate fields, so bosses and normal enemies can be tuned apart in the asset.
        /// </summary>
        public float bossDestroyCameraDelayTime = 1.4f;  // エネミー破壊演出後のカメラ演出
        public float bossEffectStartDelayTime = 0.4f;    // エネミー特殊消滅演出開始までの時間
        public float bossEffectDestroyDelayTime = 1.2f;  // エネミー特殊消滅演出破棄までの時間
        public float bossObjectDestroyDelayTime = 0.75f; // エネミー破棄までの時間

        
        /// <summary>
        /// Builds the ConditionKind lookup from the current prefab fields. Each entry copies the
        /// GameObject references at build time, so reassigning a field afterwards does not change
        /// any entry. Calling this again replaces the whole dictionary with a fresh instance.
        /// </summary>
        private void DictionaryInitialization() //自動生成
        {
            // The collection initializer calls Add for each pair, so a ConditionKind listed twice
            // throws ArgumentException on the first GetBattleeffectParamDictionary call. A kind
            // not listed has no entry: indexing the returned dictionary with it throws
            // KeyNotFoundException, so callers that may see other kinds need TryGetValue or
            // ContainsKey.
            battleeffect_param_dic_ = new Dictionary<ConditionKind, BattleEffectParam> (){
                {ConditionKind.WEAP_STRONG,            new BattleEffectParam{ effect_gameobject_ = eff_attack_up,            se_name_ = "se_bt_00_000_27"                                                                                 } },
                {ConditionKind.WEAK_ATK_DOWN,          new BattleEffectParam{ effect_gameobject_ = eff_attack_down,          se_name_ = "se_bt_02_007_03"                                                                                 } },
                {ConditionKind.DEF_STRONG,             new BattleEffectParam{ effect_gameobject_ = eff_defence_up,           se_name_ = "se_bt_00_000_27"                                                                                 } },
                {ConditionKind.WEAK_DEF_DOWN,          new BattleEffectParam{ effect_gameobject_ = eff_defence_down,         se_name_ = "se_bt_02_007_03"                                                                                 } },
                {ConditionKind.SPEED_STRONG,           new BattleEffectParam{ effect_gameobject_ = eff_speed_up,             se_name_ = "se_bt_00_000_27"                                                                                 } },
                {ConditionKind.WEAK_SPEED_DOWN,        new BattleEffectParam{ effect_gameobject_ = eff_speed_down,           se_name_ = "se_bt_02_007_03"                                                                                 } },
                {ConditionKind.CRITICAL_STRONG,        new BattleEffectParam{ effect_gameobject_ = eff_critical_rate_up,     se_name_ = "se_bt_00_000_27"                                                                                 } },
                {ConditionKind.WEAK_C_PER_DOWN,        new BattleEffectParam{ effect_gameobject_ = eff_critical_rate_down,   se_name_ = "se_bt_02_007_03"                                                                                 } },
                {ConditionKind.POWER_STRONG,           new BattleEffectParam{ effect_gameobject_ = eff_critical_power_up,    se_name_ = "se_bt_00_000_27"                                                                                 } },
                {ConditionKind.WEAK_C_DAM_DOWN,        new BattleEffectParam{ effect_gameobject_ = eff_critical_power_down,  se_name_ = "se_bt_02_007_03"                                                                                 } },

                {ConditionKind.WEAK_ATK_STRONG,        new BattleEffectParam{ effect_gameobject_ = eff_attack_up,            se_name_ = "se_bt_00_000_27"                                                                                 } },
                {ConditionKind.DAMPLUS_SELF_DOWN,      new BattleEffectParam{ effect_gameobject_ = eff_attack_down,          se_name_ = "se_bt_02_007_03"                                                                                 } },
                {ConditionKind.WEAK_DEF_STRONG,        new BattleEffectParam{ effect_gameobject_ = eff_defense_damage_up,    se_name_ = "se_bt_02_007_03"                                                                                 } },
                {ConditionKind.DEF_DOWN,               new BattleEffectParam{ effect_gameobject_ = eff_defense_damage_down,  se_name_ = "se_bt_00_000_27"                                                                                 } },
                {ConditionKind.WEAK_C_PER_UP,          new BattleEffectParam{ effect_gameobject_ = eff_defence_critical_rate_up, se_name_ = "se_bt_02_007_03"                                                                             } },
                {ConditionKind.DEF_C_PER_DOWN,         new BattleEffectParam{ effect_gameobject_ = eff_defence_critical_rate_down, se_name_ = "se_bt_00_000_27"                                                                           } },

                {ConditionKind.WEAP_WEAK_ATK_NULL,     new BattleEffectParam{ effect_gameobject_ = eff_attack_damage_invalid, se_name_ = "se_bt_02_007_03"                                                                               } },
                {ConditionKind.DEF_WK_DAM_NULL,        new BattleEffectParam{ effect_gameobject_ = eff_defense_damage_invalid, se_name_ = "se_bt_00_000_34"                                                                              } },
                {ConditionKind.GUARD_NONE,             new BattleEffectParam{ effect_gameobject_ = eff_shield,                se_name_ = "se_bt_00_000_34"                                                                               } },
                {ConditionKind.COMP_GUARD,             new BattleEffectParam{ effect_gameobject_ = eff_guard_always,          se_name_ = "se_bt_00_000_34"                                                                               } },
                {ConditionKind.GUARD_NULL,             new BattleEffectParam{ effect_gameobject_ = eff_guard_invalid,         se_name_ = "se_bt_00_000_33"                                                                               } },
                {ConditionKind.GUTS,                   new BattleEffectParam{ effect_gameobject_ = eff_guts,                  se_name_ = "se_bt_01_000_92", effect_gameobject_loop = eff_guts_loop, effect_position = effect_base_position.head } },

                {ConditionKind.AUTOHEAL,               new BattleEffectParam{ effect_gameobject_ = eff_auto_healing,          se_name_ = "se_bt_00_000_05"                                                                               } },
                {ConditionKind.HEAL_NULL,              new BattleEffectParam{ effect_gameobject_ = eff_healing_invalid,       se_name_ = "se_bt_00_000_35"                                                                               } },
                {ConditionKind.RESURRECTION,           new BattleEffectParam{ effect_gameobject_ = eff_revival_reserve,       se_name_ = "se_bt_01_000_99", effect_gameobject_loop = eff_revival_reserve_loop, effect_position = effect_base_position.head } },
                {ConditionKind.RESURRECTION_NULL,      new BattleEffectParam{ effect_gameobject_ = eff_revival_invalid,       se_name_ = "se_bt_01_000_89", effect_gameobject_loop = eff_revival_invalid_loop, effect_position = effect_base_position.head } },

                {ConditionKind.WEAK_COND_NULL,         new BattleEffectParam{ effect_gameobject_ = eff_weakend_down,          se_name_ = "se_bt_00_000_40"                                                                               } },
                {ConditionKind.STRONG_COND_NULL,       new BattleEffectParam{ effect_gameobject_ = eff_buff_invalid,          se_name_ = "se_bt_01_000_89", effect_gameobject_loop = eff_buff_invalid_loop,   effect_position = effect_base_position.head } },
                {ConditionKind.WEAK_COND_STRONG,       new BattleEffectParam{ effect_gameobject_ = eff_debuff_invalid,        se_name_ = "se_bt_01_000_90", effect_gameobject_loop = eff_debuff_invalid_lopp, effect_position = effect_base_position.head } },

                {ConditionKind.WAIT_TIME_WELL,         new BattleEffectParam{ effect_gameobject_ = eff_wait_time_up,          se_name_ = "se_bt_01_000_88", effect_gameobject_loop = eff_wait_time_up_loop,   effect_position = effect_base_position.head } },
                {ConditionKind.WAIT_TIME,              new BattleEffectParam{ effect_gameobject_ = eff_wait_time_down,        se_name_ = "se_bt_01_000_88", effect_gameobject_loop = eff_wait_time_down_loop, effect_position = effect_base_position.head } },

                {ConditionKind.POISON,                 new BattleEffectParam{ effect_gameobject_ = eff_poison,                se_name_ = "se_bt_00_000_37", effect_gameobject_loop = eff_poison_loop, effect_position = effect_base_position.center } },
                {ConditionKind.BURN,                   new BattleEffectParam{ effect_gameobject_ = eff_burn,                  se_name_ = "se_bt_00_000_28", effect_gameobject_loop = eff_burn_loop, effect_position = effect_base_position.center   } },
                {ConditionKind.BOMB,                   new BattleEffectParam{ effect_gameobject_ = eff_bomb,                  se_name_ = "se_bt_01_000_101", effect_gameobject_loop = eff_bomb, effect_position = effect_base_position.head        } },
                {ConditionKind.DEATH,                  new BattleEffectParam{ effect_gameobject_ = eff_death,                 se_name_ = "se_bt_01_000_96"                                                                               } },
                {ConditionKind.DEAD_COUNT_DOWN,        new BattleEffectParam{ effect_gameobject_ = eff_dead_countdown,        se_name_ = "se_bt_01_000_94", effect_gameobject_loop = eff_dead_countdown_loop, effect_position = effect_base_position.head   } },

                {ConditionKind.COUNTER_ATTACK,         new BattleEffectParam{ effect_gameobject_ = eff_counter_attack,        se_name_ = "se_bt_00_000_27", effect_gameobject_loop = eff_counter_attack_loop, effect_position = effect_base_position.head   } },
                {ConditionKind.REFLECT_DAM,            new BattleEffectParam{ effect_gameobject_ = eff_reflect_damage,        se_name_ = "se_bt_00_000_27", effect_gameobject_loop = eff_reflect_damage_loop, effect_position = effect_base_position.head   } },
                {ConditionKind.TAUNTS,                 new BattleEffectParam{ effect_gameobject_ = eff_provocation,           se_name_ = "se_bt_01_000_103", effect_gameobject_loop = eff_provocation_loop,   effect_position = effect_base_position.head } },
                {ConditionKind.SILENCE,                new BattleEffectParam{ effect_gameobject_ = eff_silence,               se_name_ = "se_bt_01_000_97", effect_gameobject_loop = eff_silence_loop, effect_position = effect_base_position.head           } },
                {ConditionKind.CONFUSION,              new BattleEffectParam{ effect_gameobject_ = eff_confusion,             se_name_ = "se_bt_01_000_100", effect_gameobject_loop = eff_confusion_loop, effect_position = effect_base_position.head        } },
                {ConditionKind.CHARM,                  new BattleEffectParam{ effect_gameobject_ = eff_charm,                 se_name_ = "se_bt_01_000_97", effect_gameobject_loop = eff_charm_loop, effect_position = effect_base_position.head             } },
                {ConditionKind.PARALYSIS,              new BattleEffectParam{ effect_gameobject_ = eff_stun,                  se_name_ = "se_bt_00_000_38", effect_gameobject_loop = eff_stun_loop, effect_position = effect_base_position.head              } },
                {ConditionKind.SLEEP,                  new BattleEffectParam{ effect_gameobject_ = eff_sleep,                 se_name_ = "se_bt_01_000_95", effect_gameobject_loop = eff_sleep_loop, effect_position = effect_base_position.head             } },
                {ConditionKind.CURSE,                  new BattleEffectParam{ effect_gameobject_ = eff_curse,                 se_name_ = "se_bt_00_000_30", effect_gameobject_loop = eff_curse_loop, effect_position = effect_base_position.head              } },
                {ConditionKind.FREEZE,                 new BattleEffectParam{ effect_gameobject_ = eff_freeze,                se_name_ = "se_bt_01_000_98", effect_gameobject_loop = eff_freeze_loop, effect_position = effect_base_position.head             } },
                {ConditionKind.NO_REPEAT_ACTION,       new BattleEffectParam{ effect_gameobject_ = eff_autoskill_invalid,     se_name_ = "se_bt_02_007_03", effect_gameobject_loop = eff_autoskill_invalid_loop, effect_position = effect_base_position.head } },
                {ConditionKind.CONV_BUFF,              new BattleEffectParam{ effect_gameobject_ = eff_buff_shift,            se_name_ = "se_bt_01_000_91", effect_gameobject_loop = eff_buff_shift_loop, effect_position = effect_base_position.head      } },
                {ConditionKind.CNV_DEBUFF,             new BattleEffectParam{ effect_gameobject_ = eff_debuff_shift,          se_name_ = "se_bt_01_000_91", effect_gameobject_loop = eff_debuff_shift_loop, effect_position = effect_base_position.head    } },
                {ConditionKind.STRENGTHEN_BOMB,        new BattleEffectParam{ effect_gameobject_ = eff_bomb_boot,             se_name_ = "se_bt_01_000_102", effect_gameobject_loop = eff_bomb_boot_loop, effect_position = effect_base_position.head       } },
                {ConditionKind.CHAIN_POINT_REDUCE,     new BattleEffectParam{ effect_gameobject_ = eff_chain_point_down,      se_name_ = string.Empty, effect_gameobject_loop = eff_chain_point_down_loop, effect_position = effect_base_position.head      } },
                {ConditionKind.RIGHT_ALL_BUFF,         new BattleEffectParam{ effect_gameobject_ = eff_all_buff,              se_name_ = string.Empty, effect_gameobject_loop = eff_all_buff_loop, effect_position = effect_base_position.head           } },
                {ConditionKind.LEFT_ALL_DEBUFF,        new BattleEffectParam{ effect_gameobject_ = eff_all_debuff,            se_name_ = "se_bt_00_000_27", effect_gameobject_loop = eff_all_debuff_loop, effect_position = effect_base_position.head      } },
                {ConditionKind.RESET_ABILITY_ALL,      new BattleEffectParam{ effect_gameobject_ = eff_all_buff_debuff,       se_name_ = "se_bt_02_007_03", effect_gameobject_loop = eff_all_buff_debuff_loop, effect_position = effect_base_position.head  } },
                };
                
        }

        /// <summary>
        /// Returns the shared lookup, building it on the first call. If a prefab field is still
        /// unassigned at that moment, its entry keeps a null prefab even after the field is filled
        /// in later.
        /// </summary>
        public Dictionary<ConditionKind, BattleEffectParam> GetBattleeffectParamDictionary()
        { 
                    // This null check is the only trigger for building; because the field is not
                    // saved with the asset, a freshly loaded asset starts null and builds here
                    // once.
                    if(battleeffect_param_dic_ == null){ DictionaryInitialization(); } 
                    // The same instance is returned every time, so entries a caller adds or
                    // removes change the lookup for every later caller.
                    return battleeffect_param_dic_; 
        }
}
