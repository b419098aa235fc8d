/*
 * Boots the quest flow from one coroutine started in Start. It loads, in a fixed order, the game
 * version, version lists, tips, the data dictionary, parameters, resources, text and three sound
 * lists, then initialises quest data, loads the quest script and switches to the "Quest" scene.
 * Each step polls its completion flag once per frame before the next step begins, so later loads
 * can rely on earlier ones. The three sound loads are the only steps started together; each
 * reports back through a public callback that sets a private flag, and the coroutine polls those
 * flags.
 */
using UnityEngine;
using System.Collections;

public class QuestEntryMain : MonoBehaviour
{
	private getGameVersionAPI 	get_game_verAPI_	= new getGameVersionAPI();
    private getDictionaryAPI 	dictionaryAPI_ 		= new getDictionaryAPI();

    /// <summary>
    /// Each flag is cleared just before the sound loads start and set by its matching callback.
    /// </summary>
    private bool is_end_sound_system_;
    private bool is_end_sound_quest_;
    private bool is_end_sound_menu_;

	void Start ()
    {
        StartCoroutine(stateCoroutine());
	}

    private IEnumerator stateCoroutine()
    {
        GameSystem game_system = GameSystem.instance;
        DataSystem data_system = game_system.data_system;

        // The zero-argument fade to black must report is_end before any loading begins.
        Fade.instance.fade_out(Color.black, 0);

        while (true)
        {
            if(Fade.instance.is_end == true) { break; }
            yield return null;
        }

        yield return null;

		// ゲームバージョン取得
		get_game_verAPI_.app_version = game_system.app_version;
		// app_version is assigned first because Request reads it.
		get_game_verAPI_.Request();

        while (true)
        {
            if(get_game_verAPI_.is_end == true) { break; }
            yield return null;
        }

        yield return null;

        // The version data is loaded, then the list named by getListFileName is loaded and saved;
        // the file name is used without a check.
        VersionDataCtrl version_data_ctrl = game_system.version_data_ctrl;

        // バージョン情報のロード
        version_data_ctrl.LoadData();

        while (true)
        {
            if(version_data_ctrl.is_end == true) { break; }
            yield return null;
        }

        // ファイル名を持っているかどうか
        string file_name = version_data_ctrl.getListFileName();

        {
            // リストバージョンのロード
            version_data_ctrl.load(file_name);

            while (true)
            {
                if (version_data_ctrl.is_end == true) { break; }
                yield return null;
            }

            //　アイテム、カードのバージョン情報セーブ
            version_data_ctrl.SaveData();
        }

        TipsData tips_data = game_system.tips_data;
        //ことわざデータ(User.paramを使うためにここに)
        tips_data.load("tips_data");

        // The tips data must finish here before the dictionary step runs.
        while (true)
        {
            if (tips_data.is_load == true) { break; }
            yield return null;
        }

        // データ用辞書ロード
        DictionaryDataSystem dictionary_data_system = data_system.dictionary_data_system;
        // The API request runs only when the local dictionary load returns false; in both cases
        // the loop below still waits for the dictionary system's own is_end.
        if (dictionary_data_system.LoadDictionary() == false)
        {
            dictionaryAPI_.Request();

            while (true)
            {
                if (dictionaryAPI_.is_end == true) { break; }
                yield return null;
            }
        }

        while (true)
        {
            if(dictionary_data_system.is_end == true) { break; }
            yield return null;
        }

        //　パラメーター系　ロード
        data_system.LoadParam();

        while (data_system.is_end == false)
        {
            yield return null;
        }

        yield return null;

        // リソースシステム
        ResourcesDataSystem resources_data_system = data_system.resources_data_system;
        resources_data_system.load();

        while (true)
        {
            if (resources_data_system.is_load == true) { break; }
            yield return null;
        }

        // info
        TextManager text_manager = game_system.text_manager;
        text_manager.load();

        while (text_manager.is_load == false)
        {
            yield return null;
        }

        yield return null;

        // サウンドデータ
        is_end_sound_system_ = false;
        is_end_sound_quest_ = false;
        is_end_sound_menu_ = false;

        SoundCtrl sound_ctrl = game_system.sound_ctrl;
        sound_ctrl.gameObject.SetActive(true);
        // All three lists load at once, and the loops below wait on each flag in turn, so the
        // order in which they finish does not matter.
        sound_ctrl.SoundDataLoadList("se/", "sound_system", callback_sound_system);
        sound_ctrl.SoundDataLoadList("se/", "sound_quest", callback_sound_quest);
        sound_ctrl.SoundDataLoadList("se/", "sound_menu", callback_sound_menu);
        sound_ctrl.VolumeBGM(0.5f);
        sound_ctrl.VolumeSE(0.5f);
        sound_ctrl.VolumeVoice(0.5f);

        data_system.data_param.quest_bgm_id = 1;
		data_system.data_param.battle_bgm_id = 1011;
		data_system.data_param.battle_boss_bgm_id = 1011;

        while (true)
        {
            if(is_end_sound_system_ == true) { break; }
            yield return null;
        }

        while (true)
        {
            if (is_end_sound_quest_ == true) { break; }
            yield return null;
        }

        while (true)
        {
            if (is_end_sound_menu_ == true) { break; }
            yield return null;
        }

        yield return null;

        //クエストメニューで選び終わったらここへ
        data_system.QuestDataInit();
        // QuestDataInit runs one frame before quest_data is read, so quest_path and quest_file are
        // taken after initialisation.
        yield return null;

        // クエストスクリプトロード
        QuestData quest_data = data_system.quest_data_system.quest_data;
        quest_data.load(
            data_system.quest_data_system.quest_path, 
            data_system.quest_data_system.quest_file);
        
        while( true )
        {
            if( quest_data.is_load == true )
            {
                break;
            }
            yield return null;
        }
        
        yield return null;

        // The scene changes only after the quest script reports is_load.
        game_system.scene_ctrl.setScene("Quest", false);
        
        yield return null;
    }

    /// <summary>
    /// This and the next two methods are passed to SoundDataLoadList as completion callbacks.
    /// </summary>
    public void callback_sound_system()
    {
        is_end_sound_system_ = true;
    }

    public void callback_sound_quest()
    {
        is_end_sound_quest_ = true;
    }

    public void callback_sound_menu()
    {
        is_end_sound_menu_ = true;
    }

}
