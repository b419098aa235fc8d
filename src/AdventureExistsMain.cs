/*
 * Runs a scene for choosing an adventure text file and then switching to the "Adventure" scene
 * with it. Start resets the fade, reads the file name from AdventureDataSystem, stops BGM and
 * starts stateCoroutine. stateCoroutine waits in turn for the version request, the dictionary and
 * the text manager, then loads the sound lists. Meanwhile OnGUI draws a path field, a Load button
 * and a Lua toggle until a load begins. Load runs FileLoad, which starts FileExists and polls
 * is_exists_ as a "check finished" signal, while FileExists leaves the outcome in is_loading_,
 * which decides whether the scene switches or the GUI comes back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// シーン管理
public class AdventureExistsMain : MonoBehaviour {

  // 存在確認
  private bool is_exists_;
  // ロードしたか?
  private bool is_loading_;

  // アドベンチャー
  [SerializeField]
  private AdventureCtrl adventure_ctrl_;

  // ファイル名
  private string in_text_ = "quest_adv_100";
  // ロード状態
  private string load_status_ = string.Empty;

  // API
  private getGameVersionAPI get_game_verAPI_ = new getGameVersionAPI();
  private getDictionaryAPI dictionaryAPI_ = new getDictionaryAPI();

  // アドベンチャー返却
  public AdventureCtrl adventure_ctrl {
    get{ return adventure_ctrl_; }
  }

  // 初期化
  void Start()
  {
    Fade.instance.reset( Color.black );

    GameSystem game_system = GameSystem.instance;
    DataSystem data_system = game_system.data_system;
    AdventureDataSystem adventure_data_system = data_system.adventure_data_system;

    // Replaces the default file name, so the path field starts with whatever AdventureDataSystem
    // last held.
    in_text_ = adventure_data_system.adventure_file;

    game_system.sound_ctrl.StopBGM();

    StartCoroutine(stateCoroutine());
  }

  // GUI描画
  void OnGUI()
  {
    // OnGUI can run several times per frame, and the controls are drawn only while no load is
    // under way.
    if( false == is_loading_ )
    {
      FileLoading();
    }
  }

  // 通信コルーチン
  private IEnumerator stateCoroutine()
  {
    GameSystem game_system = GameSystem.instance;
    DataSystem data_system = game_system.data_system;

    get_game_verAPI_.app_version = game_system.app_version;
    // The version request is polled through is_end each frame rather than through a callback, so
    // the dictionary, text and sound steps below run strictly in order.
    get_game_verAPI_.Request();
    while(true)
    {
      if( false == get_game_verAPI_.is_end ){
        yield return null;
        continue;
      }
      break;
    }
    yield return null;

    // 辞書ロード
    DictionaryDataSystem dictionary_data_system = data_system.dictionary_data_system;
    // The dictionary is requested from the server only when LoadDictionary returns false; when it
    // returns true no request is made.
    if( false == dictionary_data_system.LoadDictionary() )
    {
      dictionaryAPI_.Request();
      while(true)
      {
        if( dictionaryAPI_.is_end )
        {
          break;
        }
        yield return null;
      }
    }

    // テキストロード
    TextManager text_manager = game_system.text_manager;
    text_manager.load();
    // The text manager is polled every frame until it reports is_load, and the sound lists are
    // loaded only after that.
    while( !text_manager.is_load )
    {
      yield return null;
    }

    yield return null;

    // サウンドロード
    SoundCtrl sound_ctrl = game_system.sound_ctrl;
    sound_ctrl.gameObject.SetActive(true);
    sound_ctrl.SoundDataLoadList( "se/", "sound_system", null );
    sound_ctrl.SoundDataLoadList( "se/", "sound_quest", null );
    sound_ctrl.SoundDataLoadList( "se/", "sound_menu", null );
    // BGM, SE and voice volumes all start at half.
    sound_ctrl.VolumeBGM( 0.5f );
    sound_ctrl.VolumeSE( 0.5f );
    sound_ctrl.VolumeVoice( 0.5f );

    yield return null;

    yield return null;
  }

  // ファイルロード
  private void FileLoading()
  {
    GameSystem game_system = GameSystem.instance;
    DataSystem data_system = game_system.data_system;
    AdventureDataSystem adventure_data_system = data_system.adventure_data_system;

    // ロード
    if( GUI.Button( new Rect(450, 10, 100, 30), "Load" ) )
    {
      // Set before the coroutine starts so the next OnGUI pass hides the controls at once;
      // FileExists sets it back to false when the file is missing, and the controls then reappear.
      is_loading_ = true;
      StartCoroutine( FileLoad() );
    }

    // Lua
    if( GUI.Button( new Rect(450, 90, 100, 30), "Lua" ) )
    {
      // Chooses the folder FileExists looks in: script when true, quest when false.
      adventure_data_system.adventure_lua = !adventure_data_system.adventure_lua;
    }

    // パス
    Rect text_area = new Rect(10, 10, 400, 30);
    // The field accepts at most 32 characters, and the edited value becomes the file name checked
    // on Load.
    in_text_ = GUI.TextField( text_area, in_text_, 32 ) as string;

    // ロード
    Rect load_area = new Rect(10, 50, 400, 30);
    // The return value is dropped, so this field only displays load_status_, which FileExists sets
    // to "File Open!!" or "Not File!!".
    GUI.TextField( load_area, load_status_, 32 );

    // Lua
    Rect lua_area = new Rect(10, 90, 400, 30);
    GUI.TextField( lua_area, adventure_data_system.adventure_lua.ToString(), 32 );
  }

  // 文字入力コルーチン
  private IEnumerator InPutCoroutine()
  {
    // Opens the on-screen keyboard with the current name and runs the same check as FileLoad on
    // the entered text; a missing file starts this coroutine again, so input repeats until an
    // existing file is given.
    TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(in_text_, TouchScreenKeyboardType.NamePhonePad);

    // When Open returns null, nothing else happens and the coroutine ends.
    if( null != keyboard )
    {
      // 文字入力待ち
      while(true){
        if( false == keyboard.done )
        {
          yield return null;
          continue;
        }
        break;
      }

      // 入力確定
      in_text_ = keyboard.text;

      // ファイル存在確認
      StartCoroutine( FileExists() );
      while(true)
      {
        if( false == is_exists_ )
        {
          yield return null;
          continue;
        }
        break;
      }

      // ロード完了
      if( is_loading_ )
      {
        GameSystem game_system = GameSystem.instance;
        DataSystem data_system = game_system.data_system;
        AdventureDataSystem adventure_data_system = data_system.adventure_data_system;

        if( adventure_data_system.adventure_lua )
        {
          adventure_data_system.adventure_file = in_text_;
        }
        else
        {
          adventure_data_system.adventure_file = in_text_;
        }

        game_system.scene_ctrl.setScene( "Adventure", false );
      }
      else
      {
        // 入力しなおし
        StartCoroutine( InPutCoroutine() );
      }
    }

    yield return null;
  }

  // ファイルロードコルーチン
  private IEnumerator FileLoad()
  {
    // ファイル存在確認
    StartCoroutine( FileExists() );
    // This waits on is_exists_, which only means the check has finished; whether the file was
    // found is carried by is_loading_.
    while(true)
    {
      if( false == is_exists_ )
      {
        yield return null;
        continue;
      }
      break;
    }

    // ロード完了
    if( is_loading_ )
    {
      GameSystem game_system = GameSystem.instance;
      DataSystem data_system = game_system.data_system;
      AdventureDataSystem adventure_data_system = data_system.adventure_data_system;

      if( adventure_data_system.adventure_lua )
      {
        adventure_data_system.adventure_file = in_text_;
      }
      else
      {
        adventure_data_system.adventure_file = in_text_;
      }

      // Switches to the Adventure scene after storing the checked name in adventure_file.
      game_system.scene_ctrl.setScene( "Adventure", false );
    }
  }

  // テキストファイル存在確認
  private IEnumerator FileExists()
  {
    // Cleared first so the callers' wait loops block until this check finishes.
    is_exists_ = false;

    // Builds a jar: URL pointing into the assets folder inside the application package.
    string path = "jar:file://" + Application.dataPath + "!/assets";

    GameSystem game_system = GameSystem.instance;
    DataSystem data_system = game_system.data_system;
    AdventureDataSystem adventure_data_system = data_system.adventure_data_system;

    if( adventure_data_system.adventure_lua )
    {
      // ".txt" is appended only when missing; e.g. "quest_adv_100" with Lua off becomes
      // ".../assets/data/adv/quest/quest_adv_100.txt", while "a.txt" stays as it is.
      path += "/data/adv/script/" + in_text_ + ( in_text_.EndsWith( ".txt" ) ? "" : ".txt" );
    }
    else
    {
      path += "/data/adv/quest/" + in_text_ + ( in_text_.EndsWith( ".txt" ) ? "" : ".txt" );
    }

    // テキストファイル存在確認
    using (WWW www = new WWW(path))
    {
      // Yielding the WWW suspends the coroutine until the request has completed.
      yield return www;
      if( !www.isDone )
      {
        Debug.Log("FileExists Not Done");
        load_status_ = "Not File!!";
        is_loading_ = false;
        // is_exists_ becomes true on every outcome so the waiting coroutine can go on; a failure
        // is reported only through is_loading_ being false.
        is_exists_ = true;
        yield break;
      }
      else if( www.error != null )
      {
        Debug.Log("FileExists.Error:" + www.error);
        load_status_ = "Not File!!";
        is_loading_ = false;
        is_exists_ = true;
        yield break;
      }
      www.Dispose();
      load_status_ = "File Open!!";
      is_loading_ = true;
      // Success leaves is_loading_ true, which makes the caller switch scenes.
      is_exists_ = true;
    }

    yield return null;
  }
}
