/*
 * Drives one adventure scene through four coroutine phases. Download or load fetches the scene
 * data, then its message file, then each figure file in turn. Play runs the data's commands one by
 * one, and end tears down the speed control, data, message, figure and background controllers in
 * that order. Each public entry point first stops an earlier run of its own phase, then starts a
 * fresh one and keeps the enumerator so it can be stopped later. Callers poll is_load and is_end,
 * which each coroutine clears on entry and sets on completion. The sibling controllers arrive
 * through the property setters before loading begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 冒険シーンコントローラ.
/// </summary>
public class AdventureCtrl : MonoBehaviour, IAdventureControll
{
    //-------------------------------------------------------
    // メンバー変数.
    //-------------------------------------------------------
    private bool is_load_;
    /// <summary>
    /// Shared by playCoroutine and endCoroutine. Each clears it on entry and sets it when done, so
    /// its meaning depends on which of the two phases ran last.
    /// </summary>
    private bool is_end_;
    private bool is_auto_;
    private bool is_lua_;

    // コルーチン.
    private IEnumerator downloadEnumerator_;    // ダウンロード.
    /// <summary>
    /// These enumerators are held so the matching public method can stop a still-running phase
    /// before restarting it. Each coroutine sets its own field back to null when it completes
    /// normally.
    /// </summary>
    private IEnumerator loadEnumerator_;        // ロード.
    private IEnumerator playEnumerator_;        // 実行.
    private IEnumerator endEnumerator_;         // 終了.

    //-------------------------------------------------------
    // SerializeField.
    //-------------------------------------------------------
    private BattleSpeedControl speed_ctrl_;
    [SerializeField]
    private GameObject prefab_speed_;
    [SerializeField]
    private CameraViewport camera_viewport_;
    [SerializeField]
    private BgCtrl bg_ctrl_;
    [SerializeField]
    private FigureCtrl figure_ctrl_;
    [SerializeField]
    private MessageCtrl message_ctrl_;
    [SerializeField]
    private FlashEffect flash_effect_;
    [SerializeField]
    private AdventureData adventure_data_;
    [SerializeField]
    private AdventureCommand adventure_command_;
    [SerializeField]
    private GameObject camera_main_;
    [SerializeField]
    private GameObject camera_sub_;
    [SerializeField]
    private GameObject UITop_;
    [SerializeField]
    private GameObject UITopLeft_;
    [SerializeField]
    private GameObject UITopRight_;

    // コマンド.
    private List<IEnumerator> commandList_ = new List<IEnumerator>();

    /// ロードされてるかどうか取得.
    public bool is_load
    {
        get
        {
            return is_load_;
        }
    }

    /// 終了してるかどうか取得.
    public bool is_end
    {
        get
        {
            return is_end_;
        }
    }

    /// メッセージが終了してるかどうか取得.
    public bool is_message_end
    {
        get
        {
            // Delegates to the message object of the assigned message controller, so message_ctrl
            // must be set before this is read.
            return message_ctrl.message_obj.is_message_end;
        }
    }

    /// メッセージが実行中かどうか取得.
    public bool is_message_play
    {
        get
        {
            return message_ctrl.message_obj.is_play;
        }
    }

    /// オートかどうか取得.
    public bool is_auto
    {
        get
        {
            return is_auto_;
        }
    }

    /// Luaかどうか取得.
    public bool is_lua
    {
        get
        {
            return is_lua_;
        }
        set
        {
            is_lua_ = value;
        }
    }

    /// 冒険データを取得.
    public AdventureData adventure_data
    {
        get
        {
            return adventure_data_;
        }
    }

    /// 冒険コマンドを取得.
    public AdventureCommand adventure_command
    {
        get
        {
            return adventure_command_;
        }
    }

    /// カメラ・ビューポートを取得.
    public CameraViewport camera_viewport
    {
        get
        {
            return camera_viewport_;
        }
        set
        {
            camera_viewport_ = value;
        }
    }

    /// 背景コントローラを取得.
    public BgCtrl bg_ctrl
    {
        get
        {
            return bg_ctrl_;
        }
        set
        {
            bg_ctrl_ = value;
        }
    }

    /// 表示物コントローラを取得.
    public FigureCtrl figure_ctrl
    {
        get
        {
            return figure_ctrl_;
        }
        set
        {
            figure_ctrl_ = value;
        }
    }

    /// メッセージコントローラを取得.
    public MessageCtrl message_ctrl
    {
        get
        {
            return message_ctrl_;
        }
        set
        {
            message_ctrl_ = value;
        }
    }

    /// フラッシュエフェクトを取得.
    public FlashEffect flash_effect
    {
        get
        {
            return flash_effect_;
        }
        set
        {
            flash_effect_ = value;
        }
    }

    /// メインカメラを取得.
    public GameObject camera_main
    {
        get
        {
            return camera_main_;
        }
        set
        {
            camera_main_ = value;
        }
    }

    /// サブカメラを取得.
    public GameObject camera_sub
    {
        get
        {
            return camera_sub_;
        }
        set
        {
            camera_sub_ = value;
        }
    }

    /// UI（上）を取得.
    public GameObject UITop
    {
        get
        {
            return UITop_;
        }
        set
        {
            UITop_ = value;
        }
    }

    /// UI（上左）を取得.
    public GameObject UITopLeft
    {
        get
        {
            return UITopLeft_;
        }
        set
        {
            UITopLeft_ = value;
        }
    }

    /// UI（上右）を取得.
    public GameObject UITopRight
    {
        get
        {
            return UITopRight_;
        }
        set
        {
            UITopRight_ = value;
        }
    }

    /// スピードコントローラを取得.
    public GameObject prefab_speed
    {
        get
        {
            return prefab_speed_;
        }
    }

    /// <summary>
    /// リタイアする.
    /// </summary>
    public void OnRetire()
    {
        // Registered as the menu's retire callback in loadCoroutine. The work runs as a coroutine
        // because it has to wait for the fade to finish.
        StartCoroutine(RetireWait());
    }

    /// <summary>
    /// リタイア処理.
    /// </summary>
    private IEnumerator RetireWait()
    {
        Fade fade_ = Fade.instance;

        // Starts a fade to black, and the scene switch below waits until the fade reports it has
        // ended.
        fade_.fade_out(Color.black, 0);

        // フェード完了待ち.
		while (fade_.is_end == false)
        {
            yield return null;
        }

        // Stays empty when the battle type matches none of the three checks below, and setScene
        // then receives that empty name.
        string seane_name = string.Empty;
        GameSystem GAME_SYSTEM_ = GameSystem.instance;
        // Frees the quest sound data and returns all pooled objects under the Adventure and
        // QuestMenu tags before leaving.
        GAME_SYSTEM_.sound_ctrl.SoundDataClear("sound_quest");
		GAME_SYSTEM_.pool_system.DespawnAll("Adventure");
		GAME_SYSTEM_.pool_system.DespawnAll("QuestMenu");

        BattleDataSystem battle_data_system = GAME_SYSTEM_.data_system.battle_data_system;
        // The destination follows the recorded battle type: QUEST goes to Menu_Mission, ARENA to
        // Menu_Arena, and SPEED_RUN to Menu_Speedrun_Strategy.
        if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.QUEST)
        {
            seane_name = "Menu_Mission";
        }
        if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA)
        {
            seane_name = "Menu_Arena";
        }
        if (battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
        {
            seane_name = "Menu_Speedrun_Strategy";
        }

		GAME_SYSTEM_.scene_ctrl.setScene(seane_name, false);
    }

    /// <summary>
    /// 作成.
    /// </summary>
    private IEnumerator downloadCoroutine(int in_scene_no, string in_file_path, string in_file_name)
    {
        // Cleared first so callers polling is_load wait for this whole run. It is raised again
        // only at the end, after every file is ready.
        is_load_ = false;

        // データ.
        int download_cnt;
        download_cnt = 0;
        // The scene data must finish first, because its param supplies the message and figure file
        // paths used below.
        adventure_data_.download(in_file_path, in_file_name);
        while (true)
        {
            ++download_cnt;
            if (adventure_data_.is_load)
            {
                break;
            }
            yield return null;
        }

        // メッセージ.        
        download_cnt = 0;
        message_ctrl_.download(in_scene_no, adventure_data_.param.message_data_.path_, adventure_data_.param.message_data_.name_);
        while (true)
        {
            ++download_cnt;
            if (message_ctrl_.is_load)
            {
                break;
            }
            yield return null;
        }

        // 表示物.
        foreach (AdventureData.FileData data in adventure_data_.param.figure_data_)
        {
            download_cnt = 0;
            // Figures download one at a time: each waits for figure_ctrl to report is_load before
            // the next starts. An empty figure list skips the loop entirely.
            figure_ctrl_.download(data.path_, data.name_);
            while (true)
            {
                ++download_cnt;
                if (figure_ctrl_.is_load)
                {
                    break;
                }
                yield return null;
            }
        }

        // One extra frame passes before is_load is raised.
        yield return null;

        // Cleared so that a later download call does not try to stop a finished enumerator.
        downloadEnumerator_ = null;

        is_load_ = true;
    }

    /// <summary>
    /// 作成.
    /// </summary>
    private IEnumerator loadCoroutine(int in_scene_no, string in_file_path, string in_file_name)
    {
        is_load_ = false;

        // UIの設定.
        message_ctrl_.init(in_scene_no, "UIMain", 1, true);
        // Sets up the UI before any data is read: init runs with the scene number and UIMain, then
        // the menu's retire button is pointed at OnRetire.
        message_ctrl.menu_button.callBack_retire = OnRetire;

        // Follows the same order as downloadCoroutine: scene data, then its message file, then
        // each figure file, each polled through is_load once per frame.
        adventure_data_.load(in_file_path, in_file_name);
        while (true)
        {
            if (adventure_data_.is_load)
            {
                break;
            }
            yield return null;
        }

        message_ctrl_.load(in_scene_no, adventure_data_.param.message_data_.path_, adventure_data_.param.message_data_.name_);
        while (true)
        {
            if (message_ctrl_.is_load)
            {
                break;
            }
            yield return null;
        }

        foreach (AdventureData.FileData data in adventure_data_.param.figure_data_)
        {
            figure_ctrl_.load(data.path_, data.name_);
            while (true)
            {
                if (figure_ctrl_.is_load)
                {
                    break;
                }
                yield return null;
            }
        }

        yield return null;

        loadEnumerator_ = null;

        is_load_ = true;
    }

    /// <summary>
    /// 実行.
    /// </summary>
    private IEnumerator playCoroutine(int in_scene_no)
    {
        // Cleared so the wait state keeps polling until this run either finishes every command or
        // is skipped.
        is_end_ = false;

        yield return null;

        // Drops any skip request left from before, so only a skip made during this run can end it
        // early.
        message_ctrl_.is_skip = false;

        foreach (AdventureData.Command command in adventure_data_.param.command_list_)
        {
            // Starts one command and polls once per frame until adventure_command reports is_end,
            // so commands run strictly in list order.
            adventure_command_.play(command);
            while (true)
            {
                // A skip ends the run early. The flag is consumed and the message window closed;
                // once message_ctrl reports is_end, is_end_ is raised and the remaining commands
                // never run.
                if (message_ctrl_.is_skip)
                {
                    message_ctrl_.is_skip = false;
                    message_ctrl_.close(in_scene_no);
                    while (true)
                    {
                        if (message_ctrl_.is_end)
                        {
                            break;
                        }
                        yield return null;
                    }
                    is_end_ = true;
                    yield break;
                }
                if (adventure_command_.is_end)
                {
                    break;
                }
                yield return null;
            }
        }

        // Two frames pass after the last command before is_end_ is raised.
        yield return null;

        yield return null;

        playEnumerator_ = null;

        is_end_ = true;
    }

    /// <summary>
    /// 終了.
    /// </summary>
    private IEnumerator endCoroutine(int in_scene_no)
    {
        // Reuses is_end_: cleared here and raised only after every controller has finished ending.
        is_end_ = false;

        yield return null;

        // Only when a speed control is held: it is returned to the Adventure pool, deactivated and
        // released.
        if (speed_ctrl_ != null)
        {
            GameSystem.instance.pool_system.Despawn("Adventure", speed_ctrl_.transform, 0f);
            speed_ctrl_.gameObject.SetActive(false);
            speed_ctrl_ = null;
        }

        // Teardown order is data, message, figures, background. Each end call is waited on through
        // its is_end before the next one starts.
        adventure_data_.end();
        while (true)
        {

            if (adventure_data_.is_end)
            {
                break;
            }
            yield return null;
        }

        message_ctrl_.end(in_scene_no);
        while (true)
        {
            if (message_ctrl_.is_end)
            {
                break;
            }
            yield return null;
        }

        figure_ctrl_.end();
        while (true)
        {
            if (figure_ctrl_.is_end)
            {
                break;
            }
            yield return null;
        }

        bg_ctrl_.end();
        while (true)
        {
            if (bg_ctrl_.is_end)
            {
                break;
            }
            yield return null;
        }

        yield return null;

        endEnumerator_ = null;

        is_end_ = true;
    }

    /// <summary>
    /// UIの関連付け.
    /// </summary>
    public void initUI()
    {
    }


    /// <summary>
    /// 作成.
    /// </summary>
    public void download(int in_scene_no, string in_file_path, string in_file_name)
    {
        // Restarting stops any run in progress, so only one download coroutine writes is_load_ at
        // a time.
        if (downloadEnumerator_ != null)
        {
            StopCoroutine(downloadEnumerator_);
            downloadEnumerator_ = null;
        }
        downloadEnumerator_ = downloadCoroutine(in_scene_no, in_file_path, in_file_name);
        StartCoroutine(downloadEnumerator_);
    }

    /// <summary>
    /// 作成.
    /// </summary>
    public void load(int in_scene_no, string in_file_path, string in_file_name)
    {
        // Same restart rule as download, for the load phase.
        if (loadEnumerator_ != null)
        {
            StopCoroutine(loadEnumerator_);
            loadEnumerator_ = null;
        }
        loadEnumerator_ = loadCoroutine(in_scene_no, in_file_path, in_file_name);
        StartCoroutine(loadEnumerator_);
    }

    /// <summary>
    /// 実行.
    /// </summary>
    public void play(int in_scene_no)
    {
        // Same restart rule, for the play phase.
        if (playEnumerator_ != null)
        {
            StopCoroutine(playEnumerator_);
            playEnumerator_ = null;
        }
        playEnumerator_ = playCoroutine(in_scene_no);
        StartCoroutine(playEnumerator_);
    }

    /// <summary>
    /// 終了.
    /// </summary>
    public void end(int in_scene_no)
    {
        // Stops every command coroutine started through playCommand before teardown begins.
        stopAllCommand();

        if (endEnumerator_ != null)
        {
            StopCoroutine(endEnumerator_);
            endEnumerator_ = null;
        }
        endEnumerator_ = endCoroutine(in_scene_no);
        StartCoroutine(endEnumerator_);

        // The other phases are stopped after the end coroutine starts. StartCoroutine runs it up
        // to its first yield at once, so is_end_ is already false when this method returns and
        // pollers wait for the full teardown.
        if (downloadEnumerator_ != null)
        {
            StopCoroutine(downloadEnumerator_);
            downloadEnumerator_ = null;
        }
        if (loadEnumerator_ != null)
        {
            StopCoroutine(loadEnumerator_);
            loadEnumerator_ = null;
        }
        if (playEnumerator_ != null)
        {
            StopCoroutine(playEnumerator_);
            playEnumerator_ = null;
        }
    }

    /// <summary>
    /// コマンド実行.
    /// </summary>
    public Coroutine playCommand(IEnumerator in_command)
    {
        // Tracks the enumerator so stopAllCommand can stop it. The returned Coroutine lets the
        // caller yield on it.
        commandList_.Add(in_command);
        return StartCoroutine(in_command);
    }

    /// <summary>
    /// コマンド停止.
    /// </summary>
    public void stopCommand(IEnumerator in_command)
    {
        // Removes the enumerator from tracking, so a later stopAllCommand leaves it alone. The
        // coroutine itself is not stopped here.
        commandList_.Remove(in_command);
    }

    /// <summary>
    /// コマンド全停止.
    /// </summary>
    public void stopAllCommand()
    {
        // Stops each tracked command, then empties the list. An empty list does nothing.
        foreach (IEnumerator enumerator in commandList_)
        {
            StopCoroutine(enumerator);
        }
        commandList_.Clear();
    }
}
