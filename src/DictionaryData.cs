/*
 * Abstract Unity component for dictionary data that is saved to and loaded from files in a "save/"
 * folder under the save path. Init takes the file thread, JSON thread and save-system references
 * from the GameSystem instance and builds that folder path. Derived classes run clear, save and
 * load on top of it, reporting progress through is_end and is_load. Init has to run first, because
 * those operations use the path and the thread objects.
 */
using UnityEngine;


public abstract class DictionaryData : MonoBehaviour
{
	protected bool                  is_end_                 = false;        // プロセスが終了しているか(他のフラグが優先)
	protected bool                  is_load_                = false;        // ロードが成功しているか
	protected string                path_                   = string.Empty; // パスデータ
	protected ThreadFileCtrl        thread_file_ctrl_       = null;         // ファイル処理用スレッド
	protected ThreadJsonCtrl        thread_json_ctrl_       = null;         // JsonParse用スレッド
	protected SaveDataSystem        save_data_system_       = null;         // セーブ用

	public bool     is_end  { get { return this.is_end_;    } }
	public bool     is_load { get { return this.is_load_;   } }


	public void     Init()
	{
		GameSystem  gameSystem  = GameSystem.instance;
		this.path_              = UtilityIO.getSavePath() + "save/";
		this.thread_file_ctrl_  = gameSystem.thread_file_ctrl;
		this.thread_json_ctrl_  = gameSystem.thread_json_ctrl;
		this.save_data_system_  = gameSystem.data_system.save_data_system;
	}


	public abstract void        ClearDictionary();      // 辞書ファイル初期化
	public abstract void        SaveDictionary();       // 辞書ファイルデータ保存
	public abstract bool        LoadDictionary();       // 辞書ファイルデータ読み込み
	public abstract void        SetDictionaryData(WebClient.Struct.AllDictionary dic_struct);
}
