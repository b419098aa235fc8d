/*
 * Prepares game data and then switches to the Battle scene. stateCoroutine runs the steps in
 * order: fade out, server version check, version list, tips, downloaded dictionaries, parameters,
 * resources, text, three sound lists, quest data init. Each step starts a load and polls a
 * completion flag once per frame, so no step begins before the previous one reports done.
 * GetDictionaryCoroutine fetches dictionaries one at a time. The loader calls SetDictionary for
 * each, and its decode coroutine sets is_devode_, which lets the fetch loop move on. The three
 * sound lists report back through the callback_sound_* methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleEntryMain : MonoBehaviour
{
	/// <summary>
	/// Names one dictionary to fetch and an optional handler for its decoded text; with a null
	/// handler the text goes to the dictionary data system instead.
	/// </summary>
	public class DictionaryParam
	{
		public string name = string.Empty;
		public System.Action<string> set_dictionary = null;
	}

	/// <summary>
	/// Load request handed to the asset loader; it carries the text handler through to
	/// SetDictionary and gets is_devode set once its decode has finished.
	/// </summary>
	public class DictionaryData : AssetsDataLoad.AssetsData
	{
		public System.Action<string> set_dictionary = null;
		public bool is_devode = false;
	}

	private GameSystem game_system_ = null;
	/// <summary>
	/// True only after every name in GetDictionaryCoroutine's list has been loaded and decoded;
	/// stateCoroutine waits on it.
	/// </summary>
	private bool is_dictionary_ = false;
	/// <summary>
	/// Shared by the fetch loop and the decode coroutine. It is cleared before each load and set
	/// when that load's decode ends, so only one dictionary is in flight at a time.
	/// </summary>
	private bool is_devode_ = false;
	/// <summary>
	/// These three are set by the matching sound callbacks and cleared just before the sound lists
	/// are requested.
	/// </summary>
	private bool is_end_sound_system_ = false;
	private bool is_end_sound_quest_ = false;
	private bool is_end_sound_menu_ = false;
	public bool is_dictionary
	{
		get { return is_dictionary_; }
	}

	public bool is_devode
	{
		get { return is_devode_; }
	}
	/// <summary>
	/// DL辞書のデコードコルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator SetDictionaryDecodeCoroutine(DictionaryData in_data)
	{
		// ファイルデータを取得
		string text = in_data.text.Substring(7);

		// デコードクラス
		WebClient.Encryption encryption_ = null;
		// Decoding runs asynchronously; the loop below polls is_decoding each frame until
		// result_text can be read.
		encryption_ = new WebClient.Encryption();
		encryption_.Decode(text
						 , WebClient.WebConfig.DUMMY_TYPE
						 , WebClient.WebConfig.DUMMY_MODE
						 , true);

		// デコード終了待ち
		while (true)
		{
			if (false == encryption_.is_decoding)
			{
				break;
			}

			yield return null;
		}
		yield return null;

		// A handler on the request takes the decoded text, otherwise it goes to the dictionary
		// data system. Every request built in GetDictionaryCoroutine has a null handler, so that
		// path uses the second branch.
		if (null != in_data.set_dictionary)
		{
			in_data.set_dictionary(encryption_.result_text);
		}
		else
		{
			DictionaryDataSystem dictionary_data_system = game_system_.data_system.dictionary_data_system;
			dictionary_data_system.SetDictionaryType(encryption_.result_text);
		}

		yield return null;

		// The instance flag is the one GetDictionaryCoroutine polls; setting it releases that
		// loop's wait for this request.
		is_devode_ = true;
		in_data.is_devode = true;
	}

	/// <summary>
	/// DL辞書用の暗号;
	/// </summary>
	/// <param name="in_data"></param>
	public void SetDictionary(AssetsDataLoad.AssetsData in_data)
	{
		// Called by the asset loader as each request's callback; the request is expected to be the
		// DictionaryData built in GetDictionaryCoroutine.
		StartCoroutine(SetDictionaryDecodeCoroutine(in_data as DictionaryData));
	}

	/// <summary>
	/// DL辞書取得コルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator GetDictionaryCoroutine()
	{
		// Cleared first so anything waiting on is_dictionary blocks until this whole pass
		// completes.
		is_dictionary_ = false;

		Tutorial.TutorialDataCtrl tutorial_data_ctrl = game_system_.tutorial_data_ctrl;

		// Fetched strictly in list order, one finishing before the next starts.
		List<DictionaryParam> param_list = new List<DictionaryParam>()
		{
			new DictionaryParam{ name = "dictionary_001", set_dictionary = null }
		  , new DictionaryParam{ name = "dictionary_002", set_dictionary = null }
		  , new DictionaryParam{ name = "dictionary_003", set_dictionary = null }
		};

		foreach (var param in param_list)
		{
			// DL辞書のみのデータ
			DictionaryData data = new DictionaryData();

			// 共通
			data.path = "data/master/";
			data.is_platform = false;
			// The loader calls SetDictionary with this request once the text is loaded, which
			// starts decoding.
			data.callback = SetDictionary;
			data.is_end = false;

			// オーバライド
			data.name = param.name;
			data.set_dictionary = param.set_dictionary;

			// DL用
			data.is_devode = false;
			// Cleared before the load so the second wait below only passes on this request's own
			// decode.
			is_devode_ = false;

			StartCoroutine(game_system_.assets_data_load.loadText(data));

			// 終了待ち
			yield return null;
			// First wait for the loader to mark the text loaded, then for the decode to finish.
			while (true)
			{
				if (data.is_end)
				{
					break;
				}

				yield return null;
			}
			yield return null;

			while (true)
			{
				if (is_devode_)
				{
					break;
				}

				yield return null;
			}
			yield return null;

			// Counts each finished dictionary toward the tutorial controller's extra-load tally,
			// three per full pass.
			++tutorial_data_ctrl.additional_loaded_count_;
		}

		is_dictionary_ = true;
	}

	private void Start()
	{
		Debug.LogError("DebugDefines　から DEBUG_LOAD_MOTION_PARAM を有効にして下さい！");
	}

	private getGameVersionAPI get_game_verAPI_ = new getGameVersionAPI();

	private IEnumerator stateCoroutine()
	{
		// ローディング
		GameSystem game_system = GameSystem.instance;
		DataSystem data_system = game_system.data_system;

		// Fade to black and wait for it to finish before any loading starts.
		Fade.instance.fade_out(Color.black);
		while (false == Fade.instance.is_end)
		{
			yield return null;
		}

		yield return null;

		// アプリ内のバージョン情報
		get_game_verAPI_.app_version = game_system.app_version;

		// サーバにバージョン情報をリクエスト
		get_game_verAPI_.Request();

		// バージョン更新時、問題が発生しない限り制御が戻ることは無い予定
		while (false == get_game_verAPI_.is_end)
		{
			yield return null;
		}
		yield return null;

		VersionDataCtrl version_data_ctrl = game_system.version_data_ctrl;

		// ファイル一の取得
		version_data_ctrl.LoadData();
		// LoadData and load report through the same is_end flag, so each must finish before the
		// next call.
		while (true)
		{
			if (version_data_ctrl.is_end)
			{
				break;
			}

			yield return null;
		}

		// The list file name is read only after LoadData has reported is_end.
		string file_name = version_data_ctrl.getListFileName();

		version_data_ctrl.load(file_name);

		while (true)
		{
			if (version_data_ctrl.is_end)
			{
				break;
			}

			yield return null;
		}

		// Saved only after the list file has finished loading.
		version_data_ctrl.SaveData();

		TipsData tips_data = game_system.tips_data;
		tips_data.load("tips_data");

		while (true)
		{
			if (tips_data.is_load)
			{
				break;
			}

			yield return null;
		}

		// 辞書更新
		StartCoroutine(GetDictionaryCoroutine());

		// Blocks until GetDictionaryCoroutine has fetched and decoded all three dictionaries.
		while (true)
		{
			if (is_dictionary_)
			{
				break;
			}

			yield return null;
		}

		// パラメータ
		data_system.LoadParam();
		while (false == data_system.is_end)
		{
			yield return null;
		}

		yield return null;

		// リソースデータ
		ResourcesDataSystem resources_data_system = data_system.resources_data_system;
		resources_data_system.load();
		while (true)
		{
			if (resources_data_system.is_load)
			{
				break;
			}
			yield return null;
		}

		// 文章データ
		TextManager text_manager = game_system.text_manager;
		text_manager.load();
		while (false == text_manager.is_load)
		{
			yield return null;
		}
		yield return null;

		// Reset before the requests so the waits below only pass once each list's callback has
		// fired.
		is_end_sound_system_ = false;
		is_end_sound_quest_ = false;
		is_end_sound_menu_ = false;

		// 必要要素だけ有効化
		SoundCtrl sound_ctrl = game_system.sound_ctrl;
		sound_ctrl.gameObject.SetActive(true);

		// サウンドデータ
		sound_ctrl.SoundDataLoadList("se/", "sound_system", callback_sound_system);   // リストを指定して先読み
		sound_ctrl.SoundDataLoadList("se/", "sound_quest", callback_sound_quest);   // リストを指定して先読み
		sound_ctrl.SoundDataLoadList("se/", "sound_menu", callback_sound_menu);   // リストを指定して先読み

		// サウンドの音量初期化
		sound_ctrl.VolumeBGM(0.5f);
		sound_ctrl.VolumeSE(0.5f);
		sound_ctrl.VolumeVoice(0.5f);

		data_system.data_param.quest_bgm_id = 1;   // MAPのBGM
		data_system.data_param.battle_bgm_id = 1011;   // バトルのBGM
		data_system.data_param.battle_boss_bgm_id = 1011;   // バトルのBGM

		// The callbacks may fire in any order; all three flags must be set before moving on.
		while (false == is_end_sound_system_)
		{
			yield return null;
		}
		while (false == is_end_sound_quest_)
		{
			yield return null;
		}
		while (false == is_end_sound_menu_)
		{
			yield return null;
		}

		yield return null;

		data_system.QuestDataInit();

		yield return null;

		// Reached only after every load above has completed.
		game_system.scene_ctrl.setScene("Battle");
		yield return null;
	}

	/// サウンドモード系
	public void callback_sound_system()
	{
		// Passed to SoundDataLoadList for the sound_system list; releases the first sound wait in
		// stateCoroutine.
		is_end_sound_system_ = true;
	}

	/// サウンドモード系
	public void callback_sound_quest()
	{
		is_end_sound_quest_ = true;
	}

	/// サウンドモード系
	public void callback_sound_menu()
	{
		is_end_sound_menu_ = true;
	}
}
