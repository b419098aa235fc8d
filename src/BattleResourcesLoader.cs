/*
 * Loads the battle's characters and the assets they need, then places them on the field. Init
 * reads the enemy party and the identifier text; the other methods need the data it sets, and
 * LoadEnd clears the enemy data. Players and enemies each get a prefab instance. A coroutine then
 * builds its model, while their skill data, timeline order and any saved backup state are set at
 * once. The battle-order icon bundle is written to local storage as PNG files. Enemy slots are
 * assigned by sorting and then mapped onto position tables sized by enemy count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BattleResourcesLoader : MonoBehaviour
{
    /// <summary>
    /// Prefab instantiated for every new player and every enemy; it must carry a CharacterControl
    /// component, which the code fetches with GetComponent.
    /// </summary>
    [SerializeField]
    private GameObject characterControlPrefab;
    [SerializeField]
    BattleStateManager state_manager_;

    /// <summary>
    /// Taken from GameSystem in Init; every load method reads it, so Init must run first.
    /// </summary>
    DataSystem data_system_;
    BackupSystem backup_system;
    /// <summary>
    /// Enemy party for the current wave, filled by Init and emptied by LoadEnd.
    /// </summary>
    List<BattleParam.CharacterParam> enemys_param_;
    /// <summary>
    /// Per-name counter: it counts how many enemies of each CharacterName have been given an
    /// identifier so far. LoadEnd clears it, so each wave starts again from zero.
    /// </summary>
    Dictionary<string, int> enemy_identifier_index_dic = new Dictionary<string, int>();

	/// <summary>
	/// Text whose characters are handed out in order as enemy identifiers. It stays empty when the
	/// text asset is missing, and then ordinary enemies get no identifier.
	/// </summary>
	string identifier_list_ = string.Empty;

    public SummonResourcesParamClass summon_param;
    /// <summary>
    /// Filled by the callback in load_start_resources_col when a special boss is present; otherwise
    /// it keeps its previous value.
    /// </summary>
    public SpecialResourcesParamClass special_param;

    /// <summary>
    /// False while load_start_resources_col is running and true once it has finished, so other code
    /// can poll it.
    /// </summary>
    public bool start_resources_load_end;

    /// <summary>
    /// True only when every party and enemy order icon already exists on disk; LoadAsset uses it to
    /// choose between only unloading the bundle and writing its textures out.
    /// </summary>
    bool tex_loaded = true;

    public void Init()
    {
        data_system_ = GameSystem.instance.data_system;
        backup_system = GameSystem.instance.backup_system;

        // The text is looked up twice. The null check guards the first lookup, so a missing asset
        // leaves identifier_list_ empty.
        if (GameSystem.instance.text_manager.GetTextData("enemy_identifier") != null)
        {
			identifier_list_ = GameSystem.instance.text_manager.GetTextData("enemy_identifier").text;
        }

        // Boss waves load the boss party. Other waves load the party picked by the total battle
        // count so far.
        if (data_system_.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss)
        {
            enemys_param_ = data_system_.BossPartyLoad().EnemysParamList;
        }
        else
        {
            enemys_param_ = data_system_.EnemyPartyLoad(data_system_.battle_data_system.battle_result.total_battle_count).EnemysParamList;
        }
    }

    /// <summary>
    /// Releases the per-wave enemy data; LoadEnemyCharacterModel must not run again until Init has
    /// refilled enemys_param_.
    /// </summary>
    public void LoadEnd()
    {
        enemys_param_.Clear();
        enemy_identifier_index_dic.Clear();
    }

    public IEnumerator load_start_resources_col()
    {
        // Cleared first so that pollers see the coroutine as busy until the last line runs.
        start_resources_load_end = false;

        // Only a special-mission boss wave loads anything here; in every other case the flag goes
        // straight back to true.
        if (data_system_.battle_data_system.is_special_mission && data_system_.battle_data_system.wave_type == BattleDataSystem.WaveType.Boss)
        {
            foreach (BattleParam.CharacterParam data in enemys_param_)
            {
                // Only the first boss whose kind group is 3 is loaded; the break after the wait
                // stops the search.
                if (data.kind_ == CharacterKind.kBoss && data.GetKindGroup() == 3)
                {
                    bool load = false;

                    AssetsDataLoad.AssetsData loaded_bundle = new AssetsDataLoad.AssetsData();
                    loaded_bundle.path = "AssetBundle/Battle/special/";
                    // Bundle name ends with the costume equip id; for example, id 12 gives
                    // "specialresourcesparam_12".
                    loaded_bundle.name = "specialresourcesparam_" + data.costume_user_equip_param_.id.ToString();
                    loaded_bundle.is_platform = true;
                    // Runs when the asset arrives. It stores the parameters, queues each of their
                    // effects under the model name, and sets the local flag that the wait loop
                    // below polls.
                    loaded_bundle.callback = (asset) =>
                    {
                        special_param = (asset.assets as SpecialResourcesParam).param_;
                        foreach (AttackEffectData attack_effect_data in special_param.Effects)
                        {
                            GameSystem.instance.data_system.battle_data_system.effect_resources_manager.AddListStartSpecial(special_param.model_name_, attack_effect_data.EffectName);
                        }

                        load = true;
                    };

                    StartCoroutine(GameSystem.instance.assets_data_load.loadAsset(loaded_bundle));

                    // Yields one frame at a time until the callback has set load.
                    while (!load)
                    {
                        yield return null;
                    }

                    break;
                }
            }
        }

        start_resources_load_end = true;
    }

    /// <summary>
    /// プレイヤーキャラクターの作成
    /// </summary>
    public void LoadPlayerCharacterModel()
    {
        int count = 0;
        foreach (BattleParam.CharacterParam chara_param in data_system_.battle_player_party.param_list)
        {
            // Reuses a control already held by the resources manager, or builds a new one; either
            // way the control is registered in the state manager's lists.
            CharacterControl ctrl = InstanceCharacterControl(chara_param, count);
            // The party's motions are made as an enemy's are, once: a later wave keeps them.
            if (ctrl.AttackParam == null)
            {
                InstanceEnemySkillData(chara_param);
            }

            BattleModelRoot root = state_manager_.battle_main.model_root;
            // Players hang from the anchor chosen by false; enemies use the one chosen by true.
            ctrl.ctrlTransform.parent = root.GetModelAnchors(false);

            // The position table is chosen by party size and the slot by pos_number; for example,
            // a party of three uses entry 2 and then the control's own slot in it.
            ctrl.ctrlTransform.localPosition = root.root_param_.player_positions[data_system_.battle_player_party.param_list.Count - 1].position[ctrl.pos_number];
            ctrl.ctrlTransform.localEulerAngles = Vector3.zero;
            
            // Loads the command menu icons for the normal attack and for each skill.
            state_manager_.battle_main.ui_control.command_battle_menu_manager.IconLoad(ctrl.AttackParam);
            foreach (MotionParamClass motion in ctrl.SkillParamList)
            {
                state_manager_.battle_main.ui_control.command_battle_menu_manager.IconLoad(motion);
            }

            if (ctrl.PassiveAction != null)
            {
                data_system_.battle_data_system.resources_manager_.PassiveControlerLoad(ctrl.PassiveAction.skill_motion_id);
            }

            // Characters with zero HP get no place in the timeline order.
            if (chara_param.hp_ > 0)
            {
                state_manager_.battle_main.battle_system_control.time_line_controller.InitOrder(ctrl);
            }
            data_system_.battle_data_system.SkillEffectListAdd(chara_param);
            count++;
        }

        state_manager_.EventCamera(false, null);

        //バックアップ情報が存在するならば、
        BackupSystem backup_system = GameSystem.instance.backup_system;                             //バックアップシステムクラス
        // Backup conditions are applied in a second pass, after the loop. By then every party
        // member made above is registered and can be found as the owner of a condition.
        if (backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD)
        {
            List<CharacterControl> all_player_list = state_manager_.GetAllPlayerList;
            for (int i = 0; i < all_player_list.Count; i++)
            {
                BackupCharaParam backup_param = backup_system.battle_backup_system_.GetPlayerBackup(all_player_list[i].player_number);
                SetBackupCondition(backup_param, all_player_list[i]);
            }
        }
    }

    /// <summary>
    /// エネミーキャラクターの作成
    /// </summary>
    public void LoadEnemyCharacterModel()
    {
        BattleModelRoot root = state_manager_.battle_main.model_root;                           //3Dモデルのルートトランスフォーム
        // Largest enemy size in the party; it selects between the LL position table and the normal
        // one further down.
        root.enemy_size = GetEnemySize(enemys_param_);
        int count = 0;                                                                          //カウント
        foreach (BattleParam.CharacterParam chara_param in enemys_param_)
        {
            // At most four enemies are created (counts 0 to 3); any later entries in the party
            // list are skipped.
            if (count > 3)
            {
                break;
            }
            GameObject enemy_obj = Instantiate(characterControlPrefab) as GameObject;
            //スポナーに親子付け
            enemy_obj.transform.parent = root.GetModelAnchors(true);
            CharacterControl ctrl = enemy_obj.GetComponent<CharacterControl>();
            // A clone is stored, so changes to level, drops, HP or height during battle do not
            // touch the party list loaded in Init.
            ctrl.CharaParam = chara_param.Clone() as BattleParam.CharacterParam;
            if (ctrl.CheckHumanModel)
            {
                // Voice file name from the last two digits of the model id, padded to four digits;
                // for example, model id 1234 gives "vo_battle_0034".
                string name = "vo_battle_" + (ctrl.CharaParam.CharacterModelID % 100).ToString("D4");
                GameSystem.instance.sound_ctrl.SoundDataLoadList("voice/battle/", name);
            }

            Utility.SetLayerAllChildren(ctrl.transform, LayerMask.NameToLayer("Enemy"));

            // Must come before the level and drop lines, because it sets player_number and puts
            // the control in the alive, dead and boss lists.
            InitEnemyCharacterControl(ctrl, count);
            int battle_count = data_system_.battle_data_system.battle_result.total_battle_count;

            //スピードランの場合はwave数で入る処理を変える
            if(GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
            {
                // Speed runs always read the first entry of enemy_param_org, whatever the battle
                // count.
                battle_count = 0;
            }

			if(data_system_.battle_data_system.battle_type != BattleDataSystem.BATTLE_TYPE.ARENA)
			{
				// Level, drop stone and drop item come from the wave entry for battle_count,
				// indexed by the enemy's place in the party; arena battles keep the values already
				// in the parameters.
				ctrl.CharaParam.level_ = data_system_.battle_data_system.enemy_param_org[battle_count].enemy_level_list[count];
				ctrl.CharaParam.drop_strength_stone = data_system_.battle_data_system.enemy_param_org[battle_count].drop_stone_list[count];
				ctrl.CharaParam.drop_item.Add(data_system_.battle_data_system.enemy_param_org[battle_count].drop_item_list[count]);
			}

            if (ctrl.CharaParam.kind_ == CharacterKind.kEnemy)
            {
                if (enemy_identifier_index_dic.ContainsKey(ctrl.CharaParam.CharacterName) == false)
                {
                    enemy_identifier_index_dic.Add(ctrl.CharaParam.CharacterName, 0);
                }

                // Post-increment: the first enemy with a name gets index 0 and the next one index
                // 1. Each takes the character at that index from identifier_list_, and it gets
                // none once the text runs out.
                int index = enemy_identifier_index_dic[ctrl.CharaParam.CharacterName]++;

                if(identifier_list_.Length > index)
				{
                    ctrl.CharaParam.identifier = identifier_list_[index].ToString();
				}
            }
            else if(ctrl.CharaParam.kind_ == CharacterKind.kBoss)
            {
                ctrl.CharaParam.identifier = "Boss";
            }

            if (ctrl.CharaParam.hp_ > 0)
            {
                state_manager_.battle_main.battle_system_control.time_line_controller.InitOrder(ctrl);
            }

            // The model builds asynchronously, so the control exists and is placed before its
            // model has finished loading.
            StartCoroutine(this.CreateEnemy(ctrl, ctrl.CharaParam));
            //AttackStateControlのインスタンスを作成
            ctrl.attack_state = ctrl.gameObject.AddComponent<AttackStateControl>();
            ctrl.attack_state.Initialize(ctrl);
            enemy_obj.name = "ENEMY" + count;

            BattleParam.BattleParameter battle_parameter = new BattleParam.BattleParameter();
            // Keyed by the cloned parameters; each enemy created in this wave gets a fresh, empty
            // BattleParameter.
            data_system_.battle_data_system.enemy_battle_parameter.Add(ctrl.CharaParam, battle_parameter);
            count++;
        }

        //ロードタイプが敵の回復か全て復活だと、座標を再定義する
        if (backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kENMEY_LOAD ||
           backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD)
        {
            // On a backup load, slot numbers come from the saved data, so the sort below keeps
            // them rather than reassigning.
            List<CharacterControl> all_enemy_list = state_manager_.GetAllEnemyList;
            for (int i = 0; i < all_enemy_list.Count; i++)
            {
                BackupCharaParam backup_param = backup_system.battle_backup_system_.GetEnemyBackup(all_enemy_list[i].player_number);
                all_enemy_list[i].pos_number = backup_param.pos_number;
                SetBackupCondition(backup_param, all_enemy_list[i]);
            }
        }


        //敵リストを作成
        List<CharacterControl> enemy_list = state_manager_.GetAllEnemyList;

        if (enemy_list.Count > 0)
        {
            //初期座標のセットを行う（ずれてくる可能性もあるため、座標リロードする）
            //キャラクター数分の初期座標の配列
            if (enemy_list[0].pos_number < 0)
            {
                enemy_list.Sort((CharacterControl a, CharacterControl b) =>
                    {
                        return check_kind(a, b);
                    });

                for (int i = 0; i < enemy_list.Count; i++)
                {
                    enemy_list[i].pos_number = i;
                }
            }
            else
            {
                // Slots already set: sorted by pos_number ascending so the list order follows the
                // field layout.
                enemy_list.Sort((CharacterControl a, CharacterControl b) =>
                    {
                        return check_pos_number(a, b);
                    });
            }

            List<BattlRootParams.positions> init_position_list = root.enemy_size == EnemySize.LL ? root.root_param_.enemy_positions_LL :
                                                                                                   root.root_param_.enemy_positions;

            for (int i = 0; i < enemy_list.Count; i++)
            {
                // The table row is picked by enemy count, clamped to 0..3, and the column by the
                // slot; for example, three enemies use row 2 and slots 0 to 2.
                enemy_list[i].ctrlTransform.localPosition = init_position_list[Mathf.Clamp(enemy_list.Count - 1, 0, 3)].position[enemy_list[i].pos_number];
            }
        }
    }

    #region ロードする系のコルーチン

    #region キャラクター作成　系

    /// <summary>
    /// Returns the control for one party member. An existing control keyed by the same parameters
    /// object is reused with its number, slot and model. Otherwise a new control is made, numbered
    /// and slotted by count, and its model is built by a coroutine. Either way, the attack state is
    /// re-initialized and the control is added to the alive or dead player list.
    /// </summary>
    CharacterControl InstanceCharacterControl(BattleParam.CharacterParam chara_param, int count)
    {
        CharacterControl ctrl = null;

        //バックアップフラグがバトル内で開放されるのは仕様があるので、ここでresources_manager_に重複はないのです。
        if (data_system_.battle_data_system.resources_manager_.battle_character_dic_.ContainsKey(chara_param))
        {
            ctrl = data_system_.battle_data_system.resources_manager_.battle_character_dic_[chara_param];
            // The reused control is re-initialized and its motion angle reset, because it comes
            // back from an earlier wave.
            ctrl.Init(state_manager_);
            ctrl.BattleMotion.AngleReset();
        }
        else
        {
            GameObject obj = Instantiate(characterControlPrefab) as GameObject;
            obj.name = "PLAYER_" + count;
            ctrl = obj.GetComponent<CharacterControl>();
            ctrl.player_number = count;
            ctrl.pos_number = count;
            ctrl.CharaParam = chara_param;
            ctrl.ctrlInitAngle = new Vector3(0f, 90f, 0f);

            ctrl.Init(state_manager_);

            StartCoroutine(CreateCharacter(ctrl));

            // Only new controls get an AttackStateControl; reused ones keep the one they already
            // have.
            ctrl.attack_state = ctrl.gameObject.AddComponent<AttackStateControl>();
        }

        ctrl.attack_state.Initialize(ctrl);

        //バックアップ情報が存在するならば、
        BackupSystem backup_system = GameSystem.instance.backup_system;                             //バックアップシステムクラス
        // Saved status is restored on a full backup load, or on a quest load once at least one
        // battle has been counted; in every other case the player goes straight to the alive list.
        if (backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD ||
            ((backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kQUEST_LOAD) &&
                GameSystem.instance.data_system.battle_data_system.battle_result.total_battle_count >= 1))
        {
            BackupCharaParam backup_param = backup_system.battle_backup_system_.GetPlayerBackup(count);
            SetBackupStatus(backup_param, ctrl);

            // The dead flag read here is the one on chara_param.
            if (chara_param.dead)
            {
                state_manager_.dead_player_list.Add(ctrl);
            }
            else
            {
                state_manager_.player_list.Add(ctrl);
            }
        }
        else
        {
            state_manager_.player_list.Add(ctrl);
        }

        return ctrl;
    }

    /// <summary>
    /// Builds a player or friend model under the control's model root. Players use their own weapon
    /// and use either the costume's avatar or the user's avatar data, depending on avatar_enable. A
    /// friend uses a clone of the friend's leader avatar, with the weapon id taken from the
    /// friend's equipped weapon. Motion, an aura that starts hidden and the switch-order control
    /// are then wired up.
    /// </summary>
    public IEnumerator CreateCharacter(CharacterControl parent_ctrl)
    {
        DataSystem data_system = GameSystem.instance.data_system;
        GameObject obj = new GameObject("Character_" + parent_ctrl.CharaParam.OriginalCharacterID);
        obj.transform.SetParent(parent_ctrl.model_root_, false);
        CharacterResourcesManager resources_manager = obj.AddComponent<CharacterResourcesManager>();
        // Set before loading starts so the control can reach its resources manager at once.
        parent_ctrl.resources_manager_ = resources_manager;

        AvatarParam avatar_data = null;
        DictionaryWeapon weapon_data = null;

        if (parent_ctrl.KIND == CharacterKind.kPlayer)
        {
            weapon_data = data_system.dictionary_data_system.GetWeaponDictionary(parent_ctrl.CharaParam.weapon_user_equip_param_.id);
            UserEquipParam cos_equip_param = parent_ctrl.CharaParam.costume_user_equip_param_;

            if (!data_system.user_param.avatar_enable)
            {
                avatar_data = data_system.dictionary_data_system.GetCostumesetDictionary(cos_equip_param.id).GetAvatarParam();
            }
            else
            {
                // Cloned so that battle changes do not alter the stored avatar.
                avatar_data = data_system.user_param.get_avatar_data(parent_ctrl.CharaParam.OriginalCharacterID).Clone();
            }
        }
        else if (parent_ctrl.KIND == CharacterKind.kFriend)
        {
            avatar_data = data_system.user_param.friend_data.reader_avatar_data.Clone() as AvatarParam;
            weapon_data = data_system.dictionary_data_system.GetWeaponDictionary(data_system.user_param.friend_data.reader_equip_weapon_data.id);
            avatar_data.weapon_id = weapon_data.weapon_id;
        }


        // Waits for the full model load before the initialization steps below use it.
        yield return StartCoroutine(resources_manager.loadCoroutine(avatar_data, CharacterResourcesManager.ControlType.Battle, weapon_data));

        resources_manager.CharacterInitialize(CharacterResourcesManager.ControlType.Battle, true);

        parent_ctrl.ctrlTransform.localEulerAngles = Vector3.zero;
        resources_manager.body_tf.localEulerAngles = parent_ctrl.modeleAngle;

        parent_ctrl.BattleMotion = resources_manager.motion_control as BattleModelMotionControl;
        parent_ctrl.BattleMotion.AnimatorPlaySpeedChange(1.0f);

        // Each character gets its own aura instance under the body root. It is hidden straight
        // away and shown later through SetFerverAura.
        Transform aura = Instantiate(state_manager_.battle_effect.effects_.ferver_aura_player).transform;
        parent_ctrl.aura_Root = aura;
        aura.parent = resources_manager.body_root_transform;
        aura.position = resources_manager.transform.position;
        aura.localScale = Vector3.one;
        parent_ctrl.SetFerverAura(false);

        parent_ctrl.BattleMotion.Init(parent_ctrl);

        // One frame passes before the switch-order control is set.
        yield return null;

        resources_manager.SetSwitchOrderControl();
    }

    /// <summary>
    /// Builds an enemy model in one of three ways. A PvP enemy uses its costume set and weapon.
    /// Kind group 3 uses the dictionary's enemy avatar and weapon. Any other enemy uses its own
    /// enemy model. The first two get a fixed height of 140, and the third takes its height from
    /// the animator settings. The caller passes the control's own cloned parameters, so the writes
    /// to chara_param land on the control.
    /// </summary>
    public IEnumerator CreateEnemy(CharacterControl parent_ctrl, BattleParam.CharacterParam chara_param)
    {
        DataSystem data_system = GameSystem.instance.data_system;

        GameObject obj = new GameObject("Character_" + parent_ctrl.CharacterModelID);
        obj.transform.SetParent(parent_ctrl.model_root_, false);
        parent_ctrl.resources_manager_ = obj.AddComponent<CharacterResourcesManager>();

        int kind_index = parent_ctrl.CharaParam.GetKindGroup();
        if (chara_param.kind_ == CharacterKind.kPvpEnemy)
        {
            AvatarParam avatar_data = data_system.dictionary_data_system.GetCostumesetDictionary(chara_param.costume_user_equip_param_.id).GetAvatarParam();
            DictionaryWeapon weapon_data = data_system.dictionary_data_system.GetWeaponDictionary(chara_param.weapon_user_equip_param_.id);

            chara_param.height_ = 140;

            // The load is started without waiting on it, and is_load is then polled each frame.
            StartCoroutine(parent_ctrl.resources_manager_.loadCoroutine(avatar_data, CharacterResourcesManager.ControlType.Battle, weapon_data));
            while (!parent_ctrl.resources_manager_.is_load)
            {
                yield return null;
            }
            parent_ctrl.resources_manager_.CharacterInitialize(CharacterResourcesManager.ControlType.Battle, true);
        }
        else if (kind_index == 3)
        {
            AvatarParam avatar_data = data_system.dictionary_data_system.GetEnemyAvatar(parent_ctrl.CharaParam.OriginalCharacterID);
            // The character id and weapon kind are replaced by the avatar's, so later lookups by
            // these fields use the avatar's values.
            parent_ctrl.CharaParam.OriginalCharacterID = avatar_data.character_id;

            DictionaryWeapon weapon_data = data_system.dictionary_data_system.GetWeaponDictionary(avatar_data.weapon_id);
            parent_ctrl.CharaParam.weapon_kind = weapon_data.weapon_kind;

            chara_param.height_ = 140;
            StartCoroutine(parent_ctrl.resources_manager_.loadCoroutine(avatar_data, CharacterResourcesManager.ControlType.Battle, weapon_data));
            while (!parent_ctrl.resources_manager_.is_load)
            {
                yield return null;
            }
            parent_ctrl.resources_manager_.CharacterInitialize(CharacterResourcesManager.ControlType.Battle, true);
        }
        else
        {
            StartCoroutine(parent_ctrl.resources_manager_.loadEnemy(chara_param.OriginalCharacterID));
            while (!parent_ctrl.resources_manager_.is_load)
            {
                yield return null;
            }
            parent_ctrl.resources_manager_.CharacterInitialize(CharacterResourcesManager.ControlType.Enemy, true);

            // Bosses use the boss height from the animator settings; other enemies use the normal
            // height.
            if (chara_param.kind_ == CharacterKind.kBoss)
            {
                chara_param.height_ = parent_ctrl.resources_manager_.animators_ctrl.boss_height_;
            }
            else
            {
                chara_param.height_ = parent_ctrl.resources_manager_.animators_ctrl.height_;
            }

        }

        parent_ctrl.ctrlTransform.localEulerAngles = Vector3.zero;

        parent_ctrl.BattleMotion = parent_ctrl.resources_manager_.motion_control as BattleModelMotionControl;
        parent_ctrl.BattleMotion.AnimatorPlaySpeedChange(1.0f);
        // Init runs only after the model has loaded, unlike for players, whose new controls are
        // initialized before their model exists.
        parent_ctrl.Init(state_manager_);
        parent_ctrl.BattleMotion.Init(parent_ctrl);

        // Uniform scale taken from the loaded model's size.
        parent_ctrl.ctrlTransform.localScale = Vector3.one * parent_ctrl.resources_manager_.model_size;

        yield return null;

        parent_ctrl.resources_manager_.SetSwitchOrderControl();

        if (parent_ctrl.CharaParam.kind_ == CharacterKind.kPvpEnemy)
        {
            // Extra set-up for PvP enemies once the model is ready.
            parent_ctrl.PvPLingInit();
        }
    }

    #endregion

    /// <summary>
    /// エネミーキャラクターの初期化
    /// </summary>
    void InitEnemyCharacterControl(CharacterControl ctrl, int count)
    {
        //ロードタイプが敵の回復か全て復活だと、他の行動をする
        if (backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kENMEY_LOAD ||
            backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD)
        {
            ctrl.player_number = count;
            BackupCharaParam backup_param = backup_system.battle_backup_system_.GetEnemyBackup(count);
            SetBackupStatus(backup_param, ctrl);
            if (ctrl.CharaParam.dead)
            {
                state_manager_.dead_enemy_list.Add(ctrl);
            }
            else
            {
                state_manager_.enemy_list.Add(ctrl);
            }
        }
        else
        {
            ctrl.player_number = count;
            ctrl.CharaParam.dead = false;
            ctrl.CharaParam.hp_ = ctrl.CharaParam.max_hp_;
            state_manager_.enemy_list.Add(ctrl);
        }

        ctrl.ctrlInitAngle = new Vector3(0f, -90f, 0f);
        if (ctrl.CharaParam.kind_ == CharacterKind.kBoss)
        {
            state_manager_.boss_enemy_list.Add(ctrl);
        }
    }

    /// <summary>
    /// Sort order for slot assignment: higher kind first, then larger enemy_size, then lower
    /// player_number. A negative result places a first.
    /// </summary>
    int check_kind(CharacterControl a, CharacterControl b)
    {
        return (b.CharaParam.kind_ - a.CharaParam.kind_) != 0 ? (b.CharaParam.kind_ - a.CharaParam.kind_) : check_size(a, b);
    }

    int check_size(CharacterControl a, CharacterControl b)
    {
        return (b.CharaParam.enemy_size - a.CharaParam.enemy_size) != 0 ? (b.CharaParam.enemy_size - a.CharaParam.enemy_size) : check_player_number(a, b);
    }

    int check_player_number(CharacterControl a, CharacterControl b)
    {
        return a.player_number - b.player_number;
    }

    int check_pos_number(CharacterControl a, CharacterControl b)
    {
        return a.pos_number - b.pos_number;
    }

    /// <summary>
    /// 参加しているモンスターパーティの大きさを見て、一番大きいサイズを返す
    /// </summary>
    EnemySize GetEnemySize(List<BattleParam.CharacterParam> enemys_param)
    {
        EnemySize size = EnemySize.SMALL;
        foreach (BattleParam.CharacterParam param in enemys_param)
        {
            if (size < param.enemy_size)
            {
                size = param.enemy_size;
            }
        }
        return size;
    }

    /// <summary>
    /// 敵のスキルデータの作成
    /// </summary>
    public void InstanceEnemySkillData(BattleParam.CharacterParam chara_param)
    {
        BattleParam.BattleParameter battle_param = data_system_.battle_data_system.GetBattleParameter(chara_param);

        //通常攻撃の作成 
        int attak_id = 80000001;
        MotionParamClass attak_data = null;
        if (chara_param.CheckHumanModel)
        {
            // Human models add 1000000 plus 10000 per weapon kind; for example, weapon kind 2
            // gives 80000001 + 1000000 + 20000 = 81020001.
            attak_id += 1000000 + 10000 * (int)chara_param.weapon_kind;
            attak_data = data_system_.resources_data_system.GetWeaponSkillData((int)chara_param.weapon_kind, attak_id);
        }
        else
        {
            // Other models add 3000000 plus 1000 times the hundreds pair of the original id; for
            // example, id 123456 gives 34, so the result is 80000001 + 3000000 + 34000 = 83034001.
            attak_id += 3000000 + 1000 * ((chara_param.OriginalCharacterID / 100) % 100);//エネミー識別ID 
            attak_data = data_system_.resources_data_system.GetEnemyKindParam(chara_param.CharacterModelID).GetMotionParam(attak_id);
        }

        // The shared motion data is cloned before the attack data is attached, so the source is
        // not changed.
        attak_data = attak_data.Clone();
        attak_data.attack_data = data_system_.dictionary_data_system.GetMotionAttackData(attak_id);
        if (!chara_param.CheckHumanModel && chara_param.kind_ == CharacterKind.kBoss)
        {
            // A non-human boss's normal attack gets ID -2, in place of the ID its motion data
            // carries.
            attak_data.ID = -2;
        }

        List<SkillStatus> equipment_skill_list = null;
        List<SkillStatus> equipment_passive_skill_list = null;
        if (chara_param.kind_ == CharacterKind.kPvpEnemy)
        {
            // PvP sub-skills come from both equipment orders, weapon with costume and then costume
            // with weapon. Their levels are applied to matching skills below.
            equipment_skill_list = new EquipSkillList(chara_param.weapon_user_equip_param_, chara_param.costume_user_equip_param_).sub_skills;
            equipment_skill_list.AddRange(new EquipSkillList(chara_param.costume_user_equip_param_, chara_param.weapon_user_equip_param_).sub_skills);

            SkillStatus skill_status = equipment_skill_list.Find(item => item.skill_master_id == attak_id);
            if (skill_status != null)
            {
                attak_data.skill_lvup_param = data_system_.battle_data_system.GetSkillLevelUpParam(skill_status, false);
            }

            equipment_passive_skill_list = new EquipSkillList(chara_param.costume_user_equip_param_, chara_param.weapon_user_equip_param_).passive_skills;
        }

        // Remove drops only the first copy of the attack id. The check inside the loop skips any
        // copy left over.
        chara_param.sub_skill_id_list.Remove(attak_id);
        battle_param.attack_param = attak_data;

        chara_param.sub_skill_id_list.Sort((a, b) => { return a - b; });

        foreach (int skill_id in chara_param.sub_skill_id_list)
        {
            //サブスキル作成
            if (attak_id == skill_id)
            {
                continue;
            }

            // The top digits choose the kind: 8 is a motion skill and 26 is a passive. For
            // example, 81020001 / 10000000 = 8, and its millions digit (81020001 / 1000000) % 10 =
            // 1 selects the weapon or enemy motion branch.
            if (skill_id / 10000000 == 8)
            {
                MotionParamClass data = null;
                if ((skill_id / 1000000) % 10 == 1 || (skill_id / 1000000) % 10 == 3)
                {
                    if (chara_param.CheckHumanModel)
                    {
                        data = data_system_.resources_data_system.GetWeaponKindParam((int)chara_param.weapon_kind).GetMotionParam(skill_id);
                    }
                    else
                    {
                        data = data_system_.resources_data_system.GetEnemyKindParam(chara_param.CharacterModelID).GetMotionParam(skill_id);
                    }

                    data = data.Clone();
                    data.attack_data = data_system_.dictionary_data_system.GetMotionAttackData(skill_id);
                }
                else if ((skill_id / 1000000) % 10 == 2)
                {
                    MotionAttackData attack_data = GameSystem.instance.data_system.dictionary_data_system.GetMotionAttackData(skill_id);
                    data = data_system_.battle_data_system.GetCostumeSubSkillMotionParam(attack_data);
                }

                if (data != null)
                {
                    if (chara_param.kind_ == CharacterKind.kPvpEnemy)
                    {
                        SkillStatus skill_status = equipment_skill_list.Find(item => item.skill_master_id == skill_id);
                        if (skill_status != null)
                        {
                            data.skill_lvup_param = data_system_.battle_data_system.GetSkillLevelUpParam(skill_status, false);
                        }
                    }

                    battle_param.skill_list.Add(data);
                }
            }
            else if (skill_id / 10000000 == 26)
            {
                PassiveActionMotionAttackData passive_motion_attack_param = data_system_.dictionary_data_system.GetPassiveActionMotion(skill_id);

                if (passive_motion_attack_param != null)
                {
                    // A new instance of the passive motion asset, so setting its attack data and
                    // level does not change the loaded asset. A later passive in the list replaces
                    // an earlier one.
                    PassiveActionSkillMotionParam passive_motion_param = Instantiate(data_system_.resources_data_system.GerPassiveActionSkillMotionParam(passive_motion_attack_param.motion_id))
                                                                                as PassiveActionSkillMotionParam;
                    passive_motion_param.attack_data = passive_motion_attack_param.Clone();

                    battle_param.passive_param = passive_motion_param;

                    if (chara_param.kind_ == CharacterKind.kPvpEnemy)
                    {
                        SkillStatus skill_status = equipment_passive_skill_list.Find(item => item.skill_master_id == skill_id);
                        if (skill_status != null)
                        {
                            passive_motion_param.skill_lvup_param = data_system_.battle_data_system.GetSkillLevelUpParam(skill_status, true);
                        }
                    }
                    data_system_.battle_data_system.resources_manager_.PassiveControlerLoad(passive_motion_attack_param.motion_id);
                }
            }
        }

        if (chara_param.CheckHumanModel)
        {
            // For example, weapon kind 2 gives 81021000 for the kizuna attack and 81021001 for the
            // main one.
            int kizuna_attack_id = 81001000 + 10000 * (int)chara_param.weapon_kind;
            battle_param.kizuna_attack_param = data_system_.resources_data_system.GetWeaponSkillData((int)chara_param.weapon_kind, kizuna_attack_id).Clone();
            battle_param.main_kizuna_attack_param = data_system_.resources_data_system.GetWeaponSkillData((int)chara_param.weapon_kind, kizuna_attack_id + 1).Clone();
        }

        int original_character_id = chara_param.OriginalCharacterID;

        //エフェクトが必要なリストにエネミーのエフェクトを追加する
        foreach (AttackEffectData effect_data in battle_param.attack_param.attackEffect.Effects)
        {
            if (chara_param.CheckHumanModel)
            {
                data_system_.battle_data_system.effect_resources_manager.AddListWeaponNormalAttack(chara_param.weapon_kind, effect_data.EffectName);
            }
            else
            {
                data_system_.battle_data_system.effect_resources_manager.AddListEnemySkill(original_character_id, effect_data.EffectName);
            }
        }

        foreach (MotionParamClass motion_data in battle_param.skill_list)
        {
            foreach (AttackEffectData effect_data in motion_data.attackEffect.Effects)
            {
                if (chara_param.CheckHumanModel)
                {
                    // For human models, skills with a non-negative ID are queued as special or
                    // weapon skills. A negative ID is queued with the normal attack effects.
                    if (motion_data.ID >= 0)
                    {
                        if (motion_data.special_sub_skill)
                        {
                            data_system_.battle_data_system.effect_resources_manager.AddListSpecialSkill(chara_param.weapon_kind, motion_data.ID, effect_data.EffectName);
                        }
                        else
                        {
                            data_system_.battle_data_system.effect_resources_manager.AddListWeaponSkill(chara_param.weapon_kind, motion_data.ID, effect_data.EffectName);
                        }
                    }
                    else
                    {
                        data_system_.battle_data_system.effect_resources_manager.AddListWeaponNormalAttack(chara_param.weapon_kind, effect_data.EffectName);
                    }
                }
                else
                {
                    data_system_.battle_data_system.effect_resources_manager.AddListEnemySkill(original_character_id, effect_data.EffectName);
                }
            }
        }
    }


    /// <summary>
    /// 召喚者のキャラクターの検索
    /// </summary>
    CharacterControl GetEmployerSearch(CharacterSimpleKind character, int character_num)
    {
        List<CharacterControl> chara_list = new List<CharacterControl>();

        if (character == CharacterSimpleKind.kPlayer)
        {
            chara_list = state_manager_.GetAllPlayerList;
        }
        else
        {
            chara_list = state_manager_.GetAllEnemyList;
        }

        foreach (CharacterControl chara in chara_list)
        {
            if (chara.player_number == character_num)
            {
                return chara;
            }
        }

        return null;
    }
    /// <summary>
    /// ロード画面を挟まずにUI２Ｄのアセットバントル画像をロードする
    /// </summary>
    public IEnumerator LoadAssetBundleFor2DUI()
    {
        AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;

        tex_loaded = true;

        foreach (BattleParam.CharacterParam chara in data_system_.battle_player_party.param_list)
        {
            // The icons checked here are the files LoadAsset writes, under the same
            // data/battleordericon/ folder.
            if (!UtilityIO.File.IsExists(UtilityIO.getLocalPath() + "data/battleordericon/" + chara.icon_sprite))
            {
                tex_loaded = false;
            }
        }

        foreach (BattleParam.CharacterParam chara in enemys_param_)
        {
            if (!UtilityIO.File.IsExists(UtilityIO.getLocalPath() + "data/battleordericon/" + chara.icon_sprite))
            {
                tex_loaded = false;
            }
        }

        AssetsDataLoad.AssetsData loaded_bundle = new AssetsDataLoad.AssetsData();
        loaded_bundle.path = "AssetBundle/Battle/";
        loaded_bundle.name = "battleordericon";
        loaded_bundle.is_platform = true;
        loaded_bundle.callback = LoadAssetCallBack;

        if (!tex_loaded || !UtilityIO.File.IsExists(assets_data_load.getLocalPath(loaded_bundle) + loaded_bundle.name) || !assets_data_load.IsLoadExists(loaded_bundle))
        {
            yield return StartCoroutine(assets_data_load.loadAsset(loaded_bundle));

        }
    }

    /// <summary>
    /// Unloads the bundle with false, so objects already taken from it stay alive, and empties its
    /// asset list.
    /// </summary>
    IEnumerator UnLoadAsset(AssetsDataLoad.AssetsData in_data)
    {
        if (in_data.asset_bundle != null)
        {
            in_data.asset_bundle.Unload(false);
        }

        in_data.assets_list.Clear();
        in_data = null;

        yield return null;
    }
    #endregion

    /// <summary>
    /// Copies the saved HP into init_hp_, along with the action and damage counts, the three dead
    /// flags and the guts flags.
    /// </summary>
    void SetBackupStatus(BackupCharaParam backup_param, CharacterControl target_character)
    {
        target_character.CharaParam.init_hp_ = backup_param.hp;
        target_character.CharaParam.ability_basic_param.action_count_ = backup_param.action_count;
        target_character.CharaParam.ability_basic_param.damage_count_ = backup_param.damage_count;
        target_character.CharaParam.is_dead = backup_param.is_dead;
        target_character.CharaParam.kizuna_drive_dead = backup_param.kizuna_dead;
        target_character.CharaParam.suicide_dead = backup_param.suicide_dead;
        target_character.GutsFlags = backup_param.guts_flags;
    }

    /// <summary>
    /// Restores the order timing, the charge turn, the conditions, the ability trigger counts and
    /// any charged skill.
    /// </summary>
    void SetBackupCondition(BackupCharaParam backup_param, CharacterControl target_character)
    {
        target_character.order_control.backup_wait_index = backup_param.wait_number;
        target_character.order_control.wait_time = backup_param.wait_time;

        List<BattleParam.BuffParameter> conditions = new List<BattleParam.BuffParameter>();
        target_character.order_control.charge_turn = backup_param.charge_turn;
        // The condition arrays are parallel: condition_id_list sets the count, and each other list
        // must hold at least that many entries.
        for (int i = 0; i < backup_param.condition_id_list.Length; i++)
        {
            BattleParam.BuffParameter condition = default(BattleParam.BuffParameter);
            condition.Condition_Mark = (ConditionKind)backup_param.condition_id_list[i];
            condition.BuffTurn = backup_param.condition_turn_list[i];
            condition.Condition_Power = backup_param.condition_power_list[i];
            condition.counter_count = backup_param.condition_counter_count_list[i];
            condition.counter_hit_count = backup_param.condition_counter_hit_count_list[i];
            condition.Employer = GetEmployerSearch(backup_param.addcondition_player_simple_kind[i], backup_param.addcondition_player_number[i]);
            conditions.Add(condition);
        }


        // Trigger counts are stored flat, in ability order and then trigger order. Triggers past
        // the end of the saved array keep their current count.
        int ability_index = 0;
        foreach (DictionaryAbility dictionary in target_character.CharaParam.ability_list)
        {
            foreach (TriggerData trigger_data in dictionary.trigger)
            {
                if (ability_index < backup_param.ability_triger_count_.Length)
                {
                    trigger_data.triger_count_ = backup_param.ability_triger_count_[ability_index];
                }
                ability_index++;
            }
        }

        target_character.SetConditionlist(conditions);

        // A saved id of 0 means no skill was charging; otherwise the first skill with a matching
        // instance_id is selected.
        if (backup_param.charge_skill_id != 0)
        {
            List<MotionParamClass> skill_status_list = new List<MotionParamClass>(target_character.SkillParamList);
            foreach (MotionParamClass sc in skill_status_list)
            {
                if (sc.instance_id == backup_param.charge_skill_id)
                {
                    target_character.SelectChargeSkill = sc;
                    break;
                }
            }
        }
    }

    #region バトル用の必要なアセットバンドルの処理系

    void LoadAssetCallBack(AssetsDataLoad.AssetsData in_data)
    {
        StartCoroutine(LoadAsset(in_data));
    }

    IEnumerator LoadAsset(AssetsDataLoad.AssetsData in_data)
    {
        // A bundle that was not newly loaded is only unloaded while every icon is already on disk.
        // In every other case its textures are written out first.
        if (!in_data.is_load && tex_loaded)
        {
            yield return StartCoroutine(UnLoadAsset(in_data));
        }
        else
        {
            List<ThreadFile> thread_file_list = new List<ThreadFile>();

            foreach (Texture2D tex in in_data.assets_list)
            {
                // The folder is data/ plus the bundle name. With "battleordericon" it is the same
                // folder that LoadAssetBundleFor2DUI checks.
                string file_path = UtilityIO.getLocalPath() + "data/" + in_data.name + "/";
                ThreadFile thread_file = GameSystem.instance.thread_file_ctrl.FileWriteBytes(file_path, tex.name, tex.EncodeToPNG());
                thread_file_list.Add(thread_file);
            }

            // Waits for every file write to finish before marking the bundle loaded and unloading
            // it.
            foreach (ThreadFile thread_file in thread_file_list)
            {
                while (true)
                {
                    if (thread_file.is_end)
                    {
                        break;
                    }
                    yield return null;
                }
            }

            in_data.is_load = true;

            yield return StartCoroutine(UnLoadAsset(in_data));
        }

        // Frees assets left unreferenced after the bundle is unloaded.
        yield return Resources.UnloadUnusedAssets();
    }

    #endregion

    /// <summary>
    /// サモン時のロードの処理
    /// </summary>
    public void SummonLoad(string path)
    {
        state_manager_.StartSummonDrive();
    }
}
