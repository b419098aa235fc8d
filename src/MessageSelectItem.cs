using UnityEngine;
using Utage;

// メッセージセレクトアイテムクラス
public class MessageSelectItem : MonoBehaviour {
  // 押された時のフラグ
  private bool is_push_;
  // 選択メッセージID
  private int message_id_ = -1;

  // 選択肢ラベル
  [SerializeField]
  private UILabel label_select_;
  [SerializeField]
  private UISprite frame_sprite_;

  // 選択フラグ返却
  public bool is_push {
    // Set by push() and cleared by init().
    get{ return is_push_; }
  }

  // 選択メッセージID返却
  public int message_id {
    get{ return message_id_; }
  }

  // 押された時の処理
  public void push()
  {
    // Once set, the flag keeps reporting the item as chosen until init().
    is_push_ = true;
    GameSystem.instance.sound_ctrl.PlaySE("se_co_0014", false);
  }

  // 初期化
  public void init( int in_scene_no )
  {
    is_push_ = false;
  }

  // 終了
  public void end( int in_scene_no )
  {
  }

  // 名前と選択肢をセット
  public void setMessage( string in_message, int in_message_id )
  {
    label_select_.text = in_message;
    message_id_        = in_message_id;
  }

  // フレームスプライトの反転
  public void flipFrameSprite( bool flag )
  {
    frame_sprite_.flip = flag ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
  }
}
