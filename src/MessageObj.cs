/*
 * Drives a message window that opens and closes with a scale animation, shows a speaker name on a
 * left or right plate, and types message text out character by character. The text comes from
 * setMessage or from load, whose coroutine fills message_data_ through the loadText callback and
 * then sets is_load_. open, close and load each keep their coroutine in a field and stop an
 * earlier run before starting again, while play starts only when no playback is running. During
 * playback push() either completes the text or moves past the finished message, and is_pause halts
 * typing. is_auto advances after half a second, and the MessageButton passed to play can abort
 * playback through its is_skip flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utage;

// メッセージクラス
public class MessageObj : MonoBehaviour {
  // 押された時のフラグ
  private bool is_push_;
  // メッセージ表示アニメ継続フラグ
  private bool is_message_end_;
  // ロード済みフラグ
  private bool is_load_;
  // アニメーション表示中フラグ
  private bool is_end_;
  // 再生フラグ
  private bool is_play_;
  // スキップフラグ
  private bool is_skip_;
  // 一時停止
  private bool is_pause_;
  // オートフラグ
  private bool is_auto_;

  // メッセージボタンクラス
  private MessageButton button_;

  // データテキスト
  private string message_data_ = string.Empty;

  // 各コルーチン
  private IEnumerator loadEnumerator_;
  private IEnumerator openEnumerator_;
  private IEnumerator playEnumerator_;
  private IEnumerator closeEnumerator_;

  // ボディ
  [SerializeField]
  private GameObject body_;
  // メッセージ
  [SerializeField]
  private UILabel label_message_;
  // 名前プレート右側
  [SerializeField]
  private GameObject name_plate_right_;
  [SerializeField]
  private UILabel label_name_plate_right_;
  // 名前プレート左側
  [SerializeField]
  private GameObject name_plate_left_;
  [SerializeField]
  private UILabel label_name_plate_left_;
  // スケールアニメ再生
  [SerializeField]
  private ScaleAnimation scale_anime_;
  // 次送り表示
  [SerializeField]
  private GameObject next_;
  // ボタン
  [SerializeField]
  private Common.UI.ButtonObj button_obj_;


  // メッセージ表示アニメ継続フラグ
  public bool is_message_end {
    get{ return is_message_end_; }
  }

  // テキストロード済みフラグ
  public bool is_load {
    get{ return is_load_; }
  }

  // 再生フラグ
  public bool is_play {
    get{ return is_play_; }
  }

  // 表示中フラグ
  public bool is_end {
    // Cleared when open, close or playback starts and set when each finishes, so callers polling
    // it see the state of whichever of these ran last.
    get{ return is_end_; }
  }

  // スキップフラグ
  public bool is_skip {
    // Set by closeCoroutine and cleared when playback starts; it is separate from the
    // MessageButton skip flag.
    get{ return is_skip_; }
  }

  // ポーズフラグ
  public bool is_pause {
    get{ return is_pause_; }
    set{ is_pause_ = value; }
  }

  // オートフラグ
  public bool is_auto {
    get{ return is_auto_; }
    set{ is_auto_ = value; }
  }

  // ボタンの参照
  public Common.UI.ButtonObj button_obj {
    get{ return button_obj_; }
  }

  // 再生コルーチン
  private IEnumerator playCoroutine()
  {
    is_play_ = true;
    is_end_ = false;
    is_skip_ = false;
    is_message_end_ = false;

    label_message_.text = string.Empty;

    NextIcon( false );

    DataSystem data_system = GameSystem.instance.data_system;

    // 文字送り
    bool is_color = false;
    // Characters from "[" to "]" are passed over without updating the label, and at "]" the label
    // is updated with the whole bracket sequence, so markup never appears half-written.
    for( int i=0; i<message_data_.Length; ++i )
    {
      // 行カラー有効にした場合は別途調整
      if( "[" == message_data_.Substring(i, 1) )
      {
        is_color = true;
      }
      if( "]" == message_data_.Substring(i, 1) )
      {
        is_color = false;
      }
      if( is_color )
      {
        continue;
      }

      // Each pass shows the text up to and including index i.
      label_message_.text = message_data_.Substring( 0, i+1 );

      // A push during typing shows the whole text at once, and the code after the loop clears
      // is_push_ so the same push does not also advance.
      if( is_push_ )
      {
        is_push_ = false;
        label_message_.text = message_data_;
        break;
      }

      // ポーズ時（音声再生中）は文字送りストップ
      while(true)
      {
        // Typing holds on the current character for as long as is_pause is true.
        if( false == is_pause_ )
        {
          break;
        }
        yield return null;
      }

      if( button_.is_skip )
      {
        is_play_ = false;
        is_end_ = true;
        NextIcon( false );
        playEnumerator_ = null;
        yield break;
      }

      // Waits 0.02 s only when i is a multiple of play_time; e.g. with play_time 3, character 0 is
      // followed by a wait, then characters 1 to 3 appear in the same frame before the next wait.
      if( (i % data_system.user_param.play_time) == 0 )
      {
        yield return new WaitForSeconds(0.02f);
      }
    }

    is_message_end_ = true;
    is_push_ = false;

    NextIcon( true );

    while(true)
    {
      bool is_next = false;
      // A push or auto mode advances; with auto on, the 0.5 s wait happens on the first pass even
      // without a push.
      if( is_push_ ){
        is_push_ = false;
        is_next = true;
      }
      if( is_auto_ )
      {
        yield return new WaitForSeconds(0.5f);
        is_next = true;
      }

      if( is_next )
      {
        NextIcon( false );
        break;
      }

      if( button_.is_skip )
      {
        is_play_ = false;
        is_end_ = true;
        NextIcon( false );
        playEnumerator_ = null;
        yield break;
      }

      yield return null;
    }

    is_play_ = false;
    is_end_ = true;
    NextIcon( false );
    playEnumerator_ = null;
  }

  // メッセージウインドウオープン
  private IEnumerator openCoroutine()
  {
    is_end_ = false;
    body_.SetActive(true);
    label_message_.text = string.Empty;

    scale_anime_.reset();
    scale_anime_.play();

    yield return null;

    while(true)
    {
      if( false == scale_anime_.isEnd() )
      {
        yield return null;
        continue;
      }
      break;
    }

    yield return null;

    openEnumerator_ = null;
    is_end_ = true;
  }

  // メッセージウインドウクローズ
  private IEnumerator closeCoroutine()
  {
    is_end_ = false;
    // Marks the window as skipped for callers that read is_skip.
    is_skip_ = true;

    // If the body is already hidden, no animation runs and the close finishes at once.
    if( false == body_.activeSelf )
    {
      is_end_ = true;
      yield break;
    }
    name_plate_left_.SetActive(false);
    name_plate_right_.SetActive(false);
    // Plays the open animation backwards; body_ is hidden only after it ends.
    scale_anime_.reverse();

    yield return null;

    while(true)
    {
      if( false == scale_anime_.isEnd() )
      {
        yield return null;
        continue;
      }
      break;
    }

    yield return null;

    body_.SetActive(false);
    closeEnumerator_ = null;
    is_end_ = true;
  }

  // 次送り表示
  private void NextIcon( bool in_enable )
  {
    next_.SetActive( in_enable );
  }

  // ロードコルーチン
  private IEnumerator loadCoroutine( string in_file_path, string in_file_name )
  {
    is_load_ = false;

    GameSystem game_system = GameSystem.instance;

    AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData();
    data.path = in_file_path;
    data.name = in_file_name + ".txt";
    data.is_platform = false;
    data.callback = loadText;

    data.is_end = false;
    IEnumerator loadTextEnumerator = game_system.assets_data_load.loadText(data);
    StartCoroutine( loadTextEnumerator );

    while(true)
    {
      if( false == data.is_end )
      {
        yield return null;
        continue;
      }
      break;
    }

    // Once the callback has delivered the text, the loader coroutine started above is stopped.
    if( loadTextEnumerator != null )
    {
      StopCoroutine(loadTextEnumerator);
      loadTextEnumerator = null;
    }

    loadEnumerator_ = null;
    is_load_ = true;

    yield return null;
  }

  // テキストロード
  public void loadText( AssetsDataLoad.AssetsData in_data )
  {
    message_data_ = in_data.text;
    in_data.is_end = true;
  }

  // ロード完了時に呼び出し
  public void loadEnd( AssetsDataLoad.AssetsParam param )
  {
    message_data_ = param.text;
    is_load_ = true;
  }

  // ロード（パス、ファイル名）
  public void load( string in_file_path, string in_file_name )
  {
    // An earlier load is stopped so that only one load writes message_data_.
    if( loadEnumerator_ != null )
    {
      StopCoroutine( loadEnumerator_ );
      loadEnumerator_ = null;
    }
    loadEnumerator_ = loadCoroutine( in_file_path, in_file_name );
    StartCoroutine( loadEnumerator_ );
  }

  // 名前とプレートだし分け
  public void setNamePlate( string in_name, int plate_id )
  {
    name_plate_left_.SetActive(false);
    name_plate_right_.SetActive(false);

    // Plate 0 shows the left plate and 1 the right; any other id leaves both hidden.
    if( 0 == plate_id )
    {
      name_plate_left_.SetActive(true);
      label_name_plate_left_.text = in_name;
    }
    else if( 1 == plate_id )
    {
      name_plate_right_.SetActive(true);
      label_name_plate_right_.text = in_name;
    }
  }

  // メッセージセット
  public void setMessage( string in_message )
  {
    message_data_ = in_message;
  }

  // 開く
  public bool open()
  {
    bool ret = false;

    if( null != openEnumerator_ )
    {
      StopCoroutine(openEnumerator_);
      openEnumerator_ = null;
    }

    openEnumerator_ = openCoroutine();
    StartCoroutine( openEnumerator_ );
    ret = true;

    return ret;
  }

  // 閉じる
  public bool close()
  {
    bool ret = false;

    if( null != closeEnumerator_ )
    {
      StopCoroutine(closeEnumerator_);
      closeEnumerator_ = null;
    }

    closeEnumerator_ = closeCoroutine();
    StartCoroutine( closeEnumerator_ );
    ret = true;

    return ret;
  }

  // 再生
  public bool play( MessageButton in_button )
  {
    bool ret = false;
    // The button is stored even when no new playback starts.
    button_ = in_button;

    // Returns true only when a new playback started; while one is already running, the call
    // changes nothing else.
    if( false == is_play_ )
    {
      ret = true;
      if( playEnumerator_ != null )
      {
        StopCoroutine( playEnumerator_ );
        playEnumerator_ = null;
      }

      playEnumerator_ = playCoroutine();
      StartCoroutine( playEnumerator_ );
    }

    return ret;
  }

  // 初期化
  public void init()
  {
  }

  // 状態リセット
  public void reset()
  {
    // Lets play() start again; body_ is shown with an empty message and no name plate, and the
    // scale animation is reset.
    is_play_ = false;
    NextIcon( false );
    body_.SetActive(true);
    name_plate_left_.SetActive(false);
    name_plate_right_.SetActive(false);
    label_message_.text = string.Empty;

    scale_anime_.reset();
  }

  // Pushしたのを知らせる
  public void push()
  {
    // playCoroutine consumes this flag, either to complete the typing at once or to move past the
    // finished message.
    is_push_ = true;
  }

  // 終了時に強制的に閉じる
  public void end()
  {
    reset();
  }
}
