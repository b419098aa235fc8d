/*
 * One backlog row that shows either a speaker name with message text or a single choice line,
 * chosen by switching between the message_ and select_ children. is_active shows or hides the
 * whole body, and voice() replays the stored voice name through the shared SoundCtrl.
 */
using UnityEngine;
using Utage;

// メッセージログアイテムクラス
public class MessageLogItem : MonoBehaviour {

  // ボイス再生フラグ
  private bool is_voice_;

  // ボディオブジェクト
  [SerializeField]
  private GameObject body_;
  // メッセージオブジェクト
  [SerializeField]
  private GameObject message_;
  // 選択オブジェクト
  [SerializeField]
  private GameObject select_;
  // メッセージラベル
  [SerializeField]
  private UILabel label_message_;
  // 名前ラベル
  [SerializeField]
  private UILabel label_name_;
  // 選択肢ラベル
  [SerializeField]
  private UILabel label_select_;

  // ボイス名
  private string voice_name_ = string.Empty;

  // ボイス再生フラグ
  public bool is_voice {
    get{ return is_voice_; }
  }

  // ボイス名
  public string voice_name {
    get{ return voice_name_; }
  }

  // アクティブ状態
  public bool is_active {
    get{ return body_.activeSelf; }
    set{ body_.SetActive(value); }
  }
  
  // メッセージセット
  public void setMessage( string in_name, string in_message, string in_voice_name )
  {
    message_.SetActive(true);
    select_.SetActive(false);

    label_name_.text    = in_name;
    label_message_.text = in_message;
    // The voice name is kept for voice(); setSelect leaves whatever value was there before.
    voice_name_         = in_voice_name;
  }

  // 選択肢をセット
  public void setSelect( string in_select )
  {
    message_.SetActive(false);
    select_.SetActive(true);

    label_select_.text = in_select;
  }

  // ボイス再生
  public void voice()
  {
    // Set on the first replay, and nothing in this class clears it.
    is_voice_ = true;
    SoundCtrl sound_ctrl = GameSystem.instance.sound_ctrl;
    // Stopping first keeps only one voice playing at a time.
    sound_ctrl.StopVoice();
    sound_ctrl.PlayVoice( voice_name_, false );
  }
}
