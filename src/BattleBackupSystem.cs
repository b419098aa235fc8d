/*
 * Saves the in-progress battle and quest state to a JSON file and restores it. SetBattleBackup
 * gathers quest counters, both parties, roulette counts and result totals into
 * backup_battle_param. SaveParam then serializes that object and writes it on worker threads
 * through a coroutine. LoadParam reads and parses the file back into the same object, and callers
 * poll is_end while is_load tells whether text was parsed. Restoring into live game objects is
 * split between LoadBattleMainBackup and LoadBattleDataSystemBackup, which mirror what was
 * captured.
 */
using UnityEngine;
using System.Collections;

public class BattleBackupSystem : MonoBehaviour
{
    /// <summary>
    /// Save directory. Start appends "save/" to the platform save path, so Start must run before
    /// any save, load or clear builds its path from this field.
    /// </summary>
    string path_ = string.Empty;

    //=================================================================
    // [SerializeField]
    //=================================================================
    private bool is_end_;
    /// <summary>
    /// Set only when the read returned non-empty text, and set even if parsing that text then
    /// failed. False means nothing was parsed.
    /// </summary>
    private bool is_load_;
    [SerializeField]
    private PopupSystem popup_system_;
    [SerializeField]
    private ThreadFileCtrl thread_file_ctrl_;
    [SerializeField]
    private ThreadJsonCtrl thread_json_ctrl_;
    [SerializeField]
    private SaveDataSystem save_data_system_;

    // バックアップのパラメータ保存用
    public BackupBattleParam backup_battle_param;

    // バックアップのパラメータ保存用
    public BattleBackupParamObj backup_battle_obj_;

    /// <summary>
    /// Cleared by SaveParam and LoadParam and set again when the matching coroutine ends; poll it
    /// before using saved or loaded data.
    /// </summary>
    public bool is_end
    {
        get { return is_end_; }
    }
    public bool is_load
    {
        get { return is_load_; }
    }
    public SaveDataSystem save_data_system
    {
        get { return save_data_system_; }
    }

    /// <summary>
    /// True only after the user pressed OK on the file-error popup. It is reset when the popup
    /// opens and again by cancel.
    /// </summary>
    private bool is_file_error_;
    public bool is_file_error
    {
        get { return is_file_error_; }
    }

    /// <summary>
    /// Reset when the popup opens and set by the popup's end-animation callback, so it marks that
    /// the close animation has finished.
    /// </summary>
    private bool is_popup_close_;
    public bool is_popup_close
    {
        get { return is_popup_close_; }
    }

    public PopupSystem popup_system { get { return popup_system_; } }

    //=================================================================
    // method
    //=================================================================
    private void Start()
    {
        path_ = UtilityIO.getSavePath() + "save/";
    }

    /// <summary>
    /// バトルのセーブデータを削除
    /// </summary>
    public void ClearParam()
    {
        // The file name comes from the current parameters' ToString before they are replaced, so
        // the delete targets the file the old state was saved under. The parameters are then reset
        // from a clone of the template held by backup_battle_obj_.
        string save_data_path = path_;
        string file_name = "Seven_Data_" + backup_battle_param.ToString();
        thread_file_ctrl_.FileDelete(save_data_path, file_name);

        backup_battle_param = backup_battle_obj_.param.Clone();
    }

    /// <summary>
    /// Clears is_end_ and starts the write coroutine, then returns at once; completion is visible
    /// only through is_end.
    /// </summary>
    public void SaveParam()
    {
        string save_data_path = path_;
        string file_name = "Seven_Data_" + backup_battle_param.ToString();
        is_end_ = false;
        StartCoroutine(FileWriteWait(save_data_path, file_name));
    }

    /// <summary>
    /// Starts the read coroutine and returns before any data is read, so results come through
    /// is_end and is_load. As written, the returned value is always true.
    /// </summary>
    public bool LoadParam()
    {
        bool is_zipped = true;
        string save_data_path = path_;
        string file_name = "Seven_Data_" + backup_battle_param.ToString();
        is_end_ = false;
        is_load_ = false;
        StartCoroutine(FileReadWait(save_data_path, file_name));

        return is_zipped;
    }

    /// <summary>
    /// Serializes backup_battle_param on a JSON worker, polling each frame until it is done. It
    /// then writes the text on a file worker and polls again. is_end_ is raised only after the
    /// write has finished.
    /// </summary>
    IEnumerator FileWriteWait(string in_file_path, string in_file_name)
    {
        ThreadJson<BackupBattleParam> thread_json = thread_json_ctrl_.ToJsonParse<BackupBattleParam>(backup_battle_param);
        while (true)
        {
            if (thread_json.is_end)
                break;
            yield return null;
        }
        string json_text = thread_json.text;

        ThreadFile thread_file = thread_file_ctrl_.FileWriteText(in_file_path, in_file_name, json_text);
        while (true)
        {
            if (thread_file.is_end)
                break;
            yield return null;
        }
        is_end_ = true;
        yield return null;
    }

    /// <summary>
    /// Reads the file as text and parses it only when the text is non-empty. For example, a read
    /// that returns empty text ends with is_end true and is_load false, and backup_battle_param
    /// stays unchanged.
    /// </summary>
    IEnumerator FileReadWait(string in_file_path, string in_file_name)
    {
        ThreadFile thread_file = thread_file_ctrl_.FileReadText(in_file_path, in_file_name);
        while (true)
        {
            if (thread_file.is_end)
                break;
            yield return null;
        }
        if (thread_file.text != string.Empty)
        {
            ThreadJson<BackupBattleParam> thread_json = thread_json_ctrl_.JsonParse<BackupBattleParam>(thread_file.text);
            while (true)
            {
                if (thread_json.is_end)
                    break;
                yield return null;
            }
            // When the parse yields no data, the error is logged and the previous parameters are
            // kept, yet is_load_ below is still set to true.
            if (thread_json.data == null)
            {
                Debug.LogError("BattleBackupSystem.FileReadWait ThreadJson Error!!");
            }
            else
                backup_battle_param = thread_json.data.Clone();

            is_load_ = true;
        }

        is_end_ = true;
        yield return null;
    }

    // 最初のセーブ
    public void SetQuestBackup()
    {
        // Saves whatever backup_battle_param currently holds, without gathering any battle state
        // first.
        SaveParam();
    }
    //BattleStateManager.EnterState(All) 終了直後に
    public void SetBattleBackup(BattleStateManager context)
    {
        // クエストバックアップ
        backup_battle_param.backup_quest_.random_count = BattleRandom.RandomCount;
        // Stores one less than the live wave id. LoadBattleDataSystemBackup writes the stored
        // value back unchanged, so a save taken at wave id 3 restores wave id 2.
        backup_battle_param.backup_quest_.quest_wave_id = GameSystem.instance.data_system.quest_data_system.quest_wave_id - 1;
        backup_battle_param.backup_quest_.quest_wave_max = GameSystem.instance.data_system.quest_data_system.quest_wave_max;
        backup_battle_param.backup_quest_.quest_battle_wave_max = GameSystem.instance.data_system.quest_data_system.quest_battle_wave_max;

        // These dead counters come from the ability control, and LoadBattleDataSystemBackup writes
        // them back to the same fields.
        backup_battle_param.total_dead_enemy_count_ = GameSystem.instance.data_system.battle_data_system.ability_control.total_dead_enemy_count_;
        backup_battle_param.total_dead_player_count_ = GameSystem.instance.data_system.battle_data_system.ability_control.total_dead_player_count_;

        // 味方パーティバックアップ、敵方パーティバックアップ
        SetCharacterBackup(context, CharacterSimpleKind.kPlayer);
        // Each call clears and rebuilds its own party list, so a repeated backup replaces the
        // characters rather than appending to them.
        SetCharacterBackup(context, CharacterSimpleKind.kEnemy);

        SetRouletteCount(context);

        // 結果バックアップ
        SetResultBackup(context);

        // バトル中のフラグを設定
        SetInTheBattleFlag(BACKUP_SCENE.BATTLE);

        //スピードランで選択中のパーティを設定
        SetIsSpeedrunSelectParty(GameSystem.instance.data_system.user_param.select_party_id);

        // The revenge flag is set only for speed-run battles. In other battle types it keeps
        // whatever value it already held.
        if(GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
        {
            GameSystem.instance.backup_system.battle_backup_system_.SetIsSpeedrunRevenge(true);
        }

        // Written last so the file holds everything gathered above; the write itself runs
        // asynchronously.
        SaveParam();
    }

	/// <summary>
	/// Linear search by character_number. It returns the first match, or null when no backed-up
	/// player has that number.
	/// </summary>
	public BackupCharaParam GetPlayerBackup( int player_num )
	{
		for ( int i = 0; i < backup_battle_param.backup_player_party_list_.Count; i++ )
		{
			if (backup_battle_param.backup_player_party_list_[i].character_number == player_num)
			    return backup_battle_param.backup_player_party_list_[i];
		}
        return null;
	}

	/// <summary>
	/// Same search over the enemy list; returns null when no enemy entry has that number.
	/// </summary>
	public BackupCharaParam GetEnemyBackup( int enemy_num )
	{
		for ( int i = 0; i < backup_battle_param.backup_enemy_party_list_.Count; i++ )
		{
			if (backup_battle_param.backup_enemy_party_list_[i].character_number == enemy_num)
			    return backup_battle_param.backup_enemy_party_list_[i];
		}
        return null;
	}

    /// <summary>
    /// キャラクターのバックアップをセット
    /// </summary>
    /// <param name="context"></param>
    /// <param name="kind"></param>
    private void SetCharacterBackup(BattleStateManager context, CharacterSimpleKind kind)
    {
        System.Collections.Generic.List<CharacterControl> character_list = new System.Collections.Generic.List<CharacterControl>();

        // Any kind other than kPlayer takes the enemy branch.
        if (kind == CharacterSimpleKind.kPlayer)
        {
            // Clearing first leaves the list with exactly one entry per character in the context
            // list, in the same order.
            backup_battle_param.backup_player_party_list_.Clear();
            character_list = context.GetAllPlayerList;
        }
        else
        {
            backup_battle_param.backup_enemy_party_list_.Clear();
            character_list = context.GetAllEnemyList;
        }

        for (int i = 0; i < character_list.Count; ++i)
        {
            // クロージャーを使えるように仲介変数を作る
            int tmp = i;

            BackupCharaParam param = new BackupCharaParam();

            // 識別用キャラ情報を保存
            param.character_number = character_list[i].player_number;
            param.pos_number = character_list[i].pos_number;

            // 現在行動中のキャラの場合は0とする
            // 通常は1～9までのインデックスが入る
            // 死亡状態で処理が切り替わるかどうかのタイミングで、
            // クイック状態から通常状態になってしまった場合、
            // 行動状態に変化が出るため0にする
            if (context.action_chara_ == character_list[i])
            {
                // Other characters get their position in the timeline order list plus one, so
                // index 2 is stored as 3. A character missing from that list gets FindIndex's -1,
                // which is also stored as 0.
                param.wait_number = 0;
            }
            else
            {
                //行動順のIndexを取得 0の場合は行動中のキャラのため、0 ~
                param.wait_number = context.battle_main.battle_system_control.time_line_controller.order_control_list.FindIndex(item => character_list[tmp].order_control == item) + 1;
            }

            // Wait time and charge turn are copied from the character's order control, alongside
            // wait_number, so its place on the timeline can be rebuilt.
            param.wait_time = character_list[i].order_control.wait_time;
            param.charge_turn = character_list[i].order_control.charge_turn;

            // 溜め攻撃の選択ＩＤ
            if (character_list[i].SelectChargeSkill != null)
            {
                param.charge_skill_id = character_list[i].SelectChargeSkill.instance_id;
            }
            else
            {
                // A stored 0 therefore stands for no selected charge skill.
                param.charge_skill_id = 0;
            }

            // player情報を保存
            param.hp = character_list[i].CharaParam.hp_;

            //死亡状態
            param.is_dead = character_list[i].CharaParam.is_dead;
            //絆ドライブ死亡
            param.kizuna_dead = character_list[i].CharaParam.kizuna_drive_dead;
            //自爆スキル死亡
            param.suicide_dead = character_list[i].CharaParam.suicide_dead;

            param.guts_flags = character_list[i].GutsFlags;

            param.action_count = character_list[i].CharaParam.ability_basic_param.action_count_;//行動回数
            param.damage_count = character_list[i].CharaParam.ability_basic_param.damage_count_;//与ダメージ回数

            // スキルトリガー回数
            int trigger_count = 0;
            // The first pass only sizes the array to the total number of triggers over all
            // abilities. For example, abilities with 2 and 1 triggers give a length of 3.
            foreach (var ability in character_list[i].CharaParam.ability_list)
            {
                trigger_count += ability.trigger.Count;
            }

            System.Array.Resize(ref param.ability_triger_count_, trigger_count);

            // The second pass fills the array in the same ability-then-trigger order. Entries 0
            // and 1 belong to the first ability and entry 2 to the second, so a restore must walk
            // the lists in this order.
            int count = 0;
            foreach (var ability in character_list[i].CharaParam.ability_list)
            {
                foreach (var triger in ability.trigger)
                {
                    param.ability_triger_count_[count++] = triger.triger_count_;
                }
            }

            // バフ・デバフの情報を保存
            var con_list = character_list[i].ConditionList;

            // The seven condition arrays are all resized to this count and filled index by index,
            // so index k in every array describes the same condition. With no conditions they
            // become empty arrays.
            int con_length = con_list.Count;

            //コンディションが存在しない場合にnullで復帰処理が通ってしまうのでそのように処理を変更
            System.Array.Resize(ref param.condition_id_list, con_length);
            System.Array.Resize(ref param.condition_turn_list, con_length);
            System.Array.Resize(ref param.condition_power_list, con_length);
            // 反撃回数
            System.Array.Resize(ref param.condition_counter_count_list, con_length);
            // 反撃した回数
            System.Array.Resize(ref param.condition_counter_hit_count_list, con_length);

            //付与したキャラの情報を収集
            System.Array.Resize(ref param.addcondition_player_simple_kind, con_length);
            System.Array.Resize(ref param.addcondition_player_number, con_length);

            for (int count_num = 0; count_num < con_length; count_num++)
            {
                param.condition_id_list[count_num] = (int)con_list[count_num].Condition_Mark;
                param.condition_turn_list[count_num] = con_list[count_num].BuffTurn;
                param.condition_power_list[count_num] = con_list[count_num].Condition_Power;
                param.condition_counter_count_list[count_num] = con_list[count_num].counter_count;
                param.condition_counter_hit_count_list[count_num] = con_list[count_num].counter_hit_count;

                var condition = con_list[count_num];
                if (condition.Employer != null)
                {
                    param.addcondition_player_simple_kind[count_num] = con_list[count_num].Employer.SimpleKind();
                    param.addcondition_player_number[count_num] = con_list[count_num].Employer.player_number;
                }
                else
                {
                    // A condition with no employer is stored as kind kNone with player number -1.
                    param.addcondition_player_simple_kind[count_num] = CharacterSimpleKind.kNone;
                    param.addcondition_player_number[count_num] = -1;
                }
            }
            // The finished entry goes into the list that matches the requested kind.
            if (kind == CharacterSimpleKind.kPlayer)
            {
                backup_battle_param.backup_player_party_list_.Add(param);
            }
            else
            {
                backup_battle_param.backup_enemy_party_list_.Add(param);
            }
        }
    }

    /// <summary>
    /// 戦闘結果のバックアップデータをセット
    /// </summary>
    /// <param name="context"></param>
    private void SetResultBackup(BattleStateManager context)
    {
        // The cast throws InvalidCastException if the data system's battle object is some other
        // runtime type.
        var battle_data_system = (BattleDataSystem)GameSystem.instance.data_system.battle_data_system;
        var param = backup_battle_param.backup_battle_result_;

        param.summon_list = battle_data_system.summon_list_;
        param.battle_count = battle_data_system.battle_result.total_battle_count;
        // Only the first kizuna gauge is captured, and only gauge 0 is restored.
        param.chain_point = battle_data_system.kizuna_gauge[0].kizuna_gauge_num;
        param.hit_count = context.battle_main.ui_control.hit_count_manager.HitCount;
        param.limited_turn = context.battle_main.battle_system_control.limited_turn;
        param.chain_count = context.battle_main.battle_system_control.time_line_controller.chain_count_;
        param.drop_stone = context.battle_main.battle_system_control.battle_result_controller.total_drop_strength_stone;

        // 獲得アイテム情報をセーブする
        param.drop_item_list = context.battle_main.battle_system_control.battle_result_controller.get_item;
        param.total_player_attack_damage = context.battle_main.battle_system_control.battle_result_controller.total_player_attack_damage;
        param.max_player_attack_damage = context.battle_main.battle_system_control.battle_result_controller.max_player_attack_damage;
        param.total_overkill_damage = context.battle_main.battle_system_control.battle_result_controller.total_overkill_damage;
        param.total_player_attack_hit = context.battle_main.battle_system_control.battle_result_controller.total_player_attack_hit;
        param.max_player_attack_hit = context.battle_main.battle_system_control.battle_result_controller.max_player_attack_hit;
        param.kizunadrive_count = context.battle_main.battle_system_control.battle_result_controller.kizunadrive_count;
        param.total_chain_count = context.battle_main.battle_system_control.battle_result_controller.total_chain_count;
        param.total_player_action_count = context.battle_main.battle_system_control.battle_result_controller.total_player_action_count;
        param.total_wait_time = context.battle_main.battle_system_control.battle_result_controller.total_wait_time;
        param.total_dead_player_count = context.battle_main.battle_system_control.battle_result_controller.total_dead_player_count;
        param.total_roulette_count = context.battle_main.battle_system_control.battle_result_controller.total_roulette_count;
        param.total_roulette_bonus_strength_stone = context.battle_main.battle_system_control.battle_result_controller.total_roulette_bonus_strength_stone; ;
        param.total_roulette_bonus_friend_point = context.battle_main.battle_system_control.battle_result_controller.total_roulette_bonus_friend_point; ;
        param.total_roulette_bonus_speedrun_point = context.battle_main.battle_system_control.battle_result_controller.total_roulette_bonus_speedrun_point;

		// This second group copies the data system's battle_result totals;
		// LoadBattleDataSystemBackup writes the same fields back. The group above holds
		// battle_main controller values, which LoadBattleMainBackup restores.
		var baclup_battle_result = backup_battle_param.backup_battle_result_.result;
        baclup_battle_result.total_player_attack_damage     = battle_data_system.battle_result.total_player_attack_damage; 

        baclup_battle_result.max_player_attack_damage = battle_data_system.battle_result.max_player_attack_damage; 

        baclup_battle_result.total_player_attack_overkill_damage = battle_data_system.battle_result.total_player_attack_overkill_damage;

        baclup_battle_result.total_player_attack_hit_count = battle_data_system.battle_result.total_player_attack_hit_count; 

        baclup_battle_result.max_player_attack_hit_count = battle_data_system.battle_result.max_player_attack_hit_count; 

        baclup_battle_result.total_kizuna_drive_count = battle_data_system.battle_result.total_kizuna_drive_count; 

        baclup_battle_result.total_chain_count = battle_data_system.battle_result.total_chain_count; 

        baclup_battle_result.total_player_turn_count = battle_data_system.battle_result.total_player_turn_count; 

        baclup_battle_result.total_wait_time         = battle_data_system.battle_result.total_wait_time; 

        baclup_battle_result.total_dead_player_count   = battle_data_system.battle_result.total_dead_player_count;

        baclup_battle_result.total_roulette_start = battle_data_system.battle_result.total_roulette_start;

        baclup_battle_result.total_chain_strength_stone = battle_data_system.battle_result.total_chain_strength_stone; 

        baclup_battle_result.total_chain_friend_point      = battle_data_system.battle_result.total_chain_friend_point;

        baclup_battle_result.total_chain_speedrun_point    = battle_data_system.battle_result.total_chain_speedrun_point;

        baclup_battle_result.enemy_knock_down_list = battle_data_system.battle_result.enemy_knock_down_list; 

        baclup_battle_result.total_drop_strength_stone = battle_data_system.battle_result.total_drop_strength_stone;

        baclup_battle_result.drop_item_list = battle_data_system.battle_result.drop_item_list; 

        // The speed-run first-floor flag is stored at the top level of the parameters, not in the
        // result block.
        backup_battle_param.is_first_floor = GameSystem.instance.data_system.speedrun_system.is_first_floor;
    }

    /// <summary>
    /// ルーレット回数を保存
    /// </summary>
    /// <param name="context"></param>
    public void SetRouletteCount(BattleStateManager context)
    {
        // Rebuilt from the lottery counts on every call, with one entry per key and its count. For
        // example, key 5 drawn twice becomes chain_bonus_id 5 with a count of 2.
        backup_battle_param.backup_roulette_count_list_.Clear();

        foreach(var data in context.battle_main.ui_control.chain_bonus_controller.lottery_list_count)
        {
            ChainRouletteCount count = new ChainRouletteCount();
            count.chain_bonus_id = data.Key;
            count.chain_bonus_id_count = data.Value;
            backup_battle_param.backup_roulette_count_list_.Add(count);
        }

    }

    //ClearBattle - KeepResultはUnityが再生成され始めるまで動かないため、
    //代替案としてクリア処理を細かく分割したものを必要なタイミングで読むため
    //故に復帰処理の順序も重要なものになる
    //LoadBattleMainBackup
    //LoadBattleDataSystemBackup
    //LoadQuestDataBackup
    public void LoadBattleMainBackup(BattleStateManager context)
    {//BattleMainに乗っているバックアップを復帰させるのはここ
        // Writes back each battle_main counter that SetResultBackup captured, so the context's
        // battle_main and its controllers must already exist.
        var backup_result = backup_battle_param.backup_battle_result_;
        context.battle_main.battle_system_control.limited_turn = backup_result.limited_turn;
        context.battle_main.battle_system_control.battle_result_controller.total_drop_strength_stone =  backup_result.drop_stone;

        context.battle_main.battle_system_control.battle_result_controller.get_item = backup_result.drop_item_list; 

        context.battle_main.battle_system_control.time_line_controller.chain_count_ = backup_result.chain_count;

        context.battle_main.battle_system_control.battle_result_controller.total_player_attack_damage = backup_result.total_player_attack_damage; 

        context.battle_main.battle_system_control.battle_result_controller.max_player_attack_damage = backup_result.max_player_attack_damage; 

        context.battle_main.battle_system_control.battle_result_controller.total_overkill_damage = backup_result.total_overkill_damage; 

        context.battle_main.battle_system_control.battle_result_controller.total_player_attack_hit = backup_result.total_player_attack_hit; 

        context.battle_main.battle_system_control.battle_result_controller.max_player_attack_hit = backup_result.max_player_attack_hit; 

        context.battle_main.battle_system_control.battle_result_controller.kizunadrive_count = backup_result.kizunadrive_count;//戦闘中発動絆ドライブ回数

        context.battle_main.battle_system_control.battle_result_controller.total_chain_count = backup_result.total_chain_count; 

        context.battle_main.battle_system_control.battle_result_controller.total_player_action_count = backup_result.total_player_action_count; 

        context.battle_main.battle_system_control.battle_result_controller.total_wait_time = backup_result.total_wait_time; 

        context.battle_main.battle_system_control.battle_result_controller.total_dead_player_count = backup_result.total_dead_player_count; 

        context.battle_main.battle_system_control.battle_result_controller.total_roulette_count = backup_result.total_roulette_count; 

        context.battle_main.battle_system_control.battle_result_controller.total_roulette_bonus_strength_stone = backup_result.total_roulette_bonus_strength_stone;

        context.battle_main.battle_system_control.battle_result_controller.total_roulette_bonus_friend_point = backup_result.total_roulette_bonus_friend_point; 

        context.battle_main.battle_system_control.battle_result_controller.total_roulette_bonus_speedrun_point = backup_result.total_roulette_bonus_speedrun_point;

        context.battle_main.ui_control.hit_count_manager.HitCount = backup_result.hit_count;

    }

    public void LoadBattleDataSystemBackup()
    {//残りバトルデータを復帰
        var battle_data_system = (BattleDataSystem)GameSystem.instance.data_system.battle_data_system;
        var quest_data_system = (QuestDataSystem)GameSystem.instance.data_system.quest_data_system;
        var backup_result = backup_battle_param.backup_battle_result_.result;

        // Restores the random counter and quest wave values captured in SetBattleBackup.
        BattleRandom.SetRandomCount(backup_battle_param.backup_quest_.random_count);
        // The wave id is restored exactly as stored, which is one less than the id at save time.
        quest_data_system.quest_wave_id = backup_battle_param.backup_quest_.quest_wave_id;
        quest_data_system.quest_wave_max = backup_battle_param.backup_quest_.quest_wave_max;
        quest_data_system.quest_battle_wave_max = backup_battle_param.backup_quest_.quest_battle_wave_max;

        battle_data_system.ability_control.total_dead_player_count_ = backup_battle_param.total_dead_player_count_;
        battle_data_system.ability_control.total_dead_enemy_count_ = backup_battle_param.total_dead_enemy_count_;

        battle_data_system.battle_result.total_battle_count = backup_battle_param.backup_battle_result_.battle_count;

        battle_data_system.summon_list_ = backup_battle_param.backup_battle_result_.summon_list;

        battle_data_system.kizuna_gauge[0].kizuna_gauge_num = backup_battle_param.backup_battle_result_.chain_point;

        battle_data_system.battle_result.total_player_attack_damage = backup_result.total_player_attack_damage;
        battle_data_system.battle_result.max_player_attack_damage = backup_result.max_player_attack_damage;
        battle_data_system.battle_result.total_player_attack_overkill_damage = backup_result.total_player_attack_overkill_damage;
        battle_data_system.battle_result.total_player_attack_hit_count = backup_result.total_player_attack_hit_count;
        battle_data_system.battle_result.max_player_attack_hit_count = backup_result.max_player_attack_hit_count;
        battle_data_system.battle_result.total_kizuna_drive_count = backup_result.total_kizuna_drive_count;
        battle_data_system.battle_result.total_chain_count = backup_result.total_chain_count;
        battle_data_system.battle_result.total_player_turn_count = backup_result.total_player_turn_count;
        battle_data_system.battle_result.total_wait_time = backup_result.total_wait_time;
        battle_data_system.battle_result.total_dead_player_count = backup_result.total_dead_player_count;
        battle_data_system.battle_result.total_roulette_start = backup_result.total_roulette_start;
        battle_data_system.battle_result.total_chain_strength_stone = backup_result.total_chain_strength_stone;
        battle_data_system.battle_result.total_chain_friend_point = backup_result.total_chain_friend_point;
        battle_data_system.battle_result.total_chain_speedrun_point = backup_result.total_chain_speedrun_point;
        battle_data_system.battle_result.enemy_knock_down_list = backup_result.enemy_knock_down_list; ;
        battle_data_system.battle_result.total_drop_strength_stone = backup_result.total_drop_strength_stone;
        battle_data_system.battle_result.drop_item_list = backup_result.drop_item_list;

    }

    /// <summary>
    /// QUEST is ignored right after a load with flags kALL_LOAD or kENMEY_LOAD, so the loaded scene
    /// value is kept. Any other scene, BATTLE included, is always written.
    /// </summary>
    public void SetInTheBattleFlag(BACKUP_SCENE scene)
    {
        //ロード直後の場合、BackupTypeの書き換えを行わない
        if (scene == BACKUP_SCENE.QUEST)
        {
            if (GameSystem.instance.backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD
                || GameSystem.instance.backup_system.backup_load_flags == BackupSystem.BACKUP_SYSTEM_LOAD.kENMEY_LOAD)
            {
                return;
            }
        }

        backup_battle_param.backup_scene_ = scene;
    }

    public void SetIsSpeedrunRevenge(bool flag)
    {
        backup_battle_param.is_speedrun_revenge_ = flag;
    }

    public void SetIsSpeedrunSelectParty(int select_party)
    {
        backup_battle_param.is_speedrun_select_party_ = select_party;
    }

    /// <summary>
    /// ポップアップ表示
    /// @file_error専用
    /// ただし圧縮ファイルのみ
    /// セーブセレクトシーン＆ザダンジョンシーンで使用される
    /// </summary>
    private void FileErrorPopupCoroutine()
    {
        // Both flags are reset before the popup opens, so callers can wait for is_popup_close and
        // then read is_file_error as the user's answer.
        is_file_error_ = false;
        is_popup_close_ = false;

        PopupParam popup_param = new PopupParam();
        popup_param.popup_mode_ = PopupMode.Error;
        GameSystem game_system = GameSystem.instance;
        TextManager.TextData header_data;
        TextManager.TextData popup_data;
        header_data = game_system.text_manager.GetTextData("common_file_error_title");
        popup_data = game_system.text_manager.GetTextData("common_file_error_body");
        // Missing text entries fall back to built-in Japanese strings.
        popup_param.header_fixed_text_ = header_data == null ? "ファイルエラー" : header_data.text;
        popup_param.popup_fixed_text_ = popup_data == null ? "ファイルが破損しているます。" : popup_data.text;
        // This overwrites the Error mode set above with Select, and the OK and no callbacks are
        // wired to OKPopup and CancelPopup.
        popup_param.popup_mode_ = PopupMode.Select;
        popup_param.ok_call_back_ = OKPopup;
        popup_param.no_call_back_ = CancelPopup;
        popup_param.end_animation_call_back_ = ClosePopup;

        popup_system_.param_ = popup_param;
        popup_system_.OpenWindow();
    }

    /// <summary>
    /// OK closes the popup and marks a file error; is_popup_close follows once the close animation
    /// ends.
    /// </summary>
    public void OKPopup()
    {
        popup_system_.Close();
        is_file_error_ = true;
    }

    public void CancelPopup()
    {
        popup_system_.Close();
        is_file_error_ = false;
    }

    public void ClosePopup()
    {
        //ポップアップを閉じる
        is_popup_close_ = true;
    }

    // ↓↓以降、互換性のために存在するラッパー

    public QuestBackup quest_backup {
        // These wrappers read straight through to backup_battle_param, so they reflect whatever
        // was last loaded or gathered.
        get { return backup_battle_param.backup_quest_; }
    }
    public BACKUP_SCENE backup_type {
        get { return backup_battle_param.backup_scene_; }
    }
    public bool is_speedrun_revenge {
        get { return backup_battle_param.is_speedrun_revenge_; }
    }

    public int is_speedrun_select_party {
        get { return backup_battle_param.is_speedrun_select_party_; }
    }
}
