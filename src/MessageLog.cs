/*
 * Shows a scrolling backlog of messages and choices, built from pooled MessageLogItem objects
 * under scroll_. Items come either all at once from setMessage, hidden until setLogItem reveals
 * them by index, or one at a time through addMessage and addSelect, which then lay out the whole
 * list again. play opens the panel with a scale animation and waits in logCoroutine until back()
 * is called. It then runs the callback and hides the body, and end() returns every item to the
 * "Adventure" pool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Utage;

// メッセージログクラス
public class MessageLog : MonoBehaviour {

  // コールバック
  private Action callEnd_;
  // アニメーション表示中フラグ
  private bool is_end_;
  // 抜ける処理のフラグ
  private bool is_back_;

  // ログ
  [SerializeField]
  private GameObject body_;
  [SerializeField]
  private ScaleAnimation scale_anime_;
  [SerializeField]
  private GameObject scroll_;
  [SerializeField]
  private GameObject prefab_item_;

  // アイテムリスト
  private List<MessageLogItem> item_list_ = new List<MessageLogItem>();

  // 表示中フラグ返却
  public bool is_end {
    get{ return is_end_; }
  }

  // メインコルーチン
  private IEnumerator logCoroutine()
  {
    // is_end_ means "not showing": it is cleared here and set again when this coroutine or end()
    // finishes.
    is_end_ = false;

    body_.SetActive( true );

    scale_anime_.reset();
    scale_anime_.play();

    while(true)
    {
      if( false == scale_anime_.isEnd() )
      {
        yield return null;
        continue;
      }
      break;
    }
    
    while(true)
    {
      if( false == is_back_ )
      {
        yield return null;
        continue;
      }
      // Cleared before leaving so that a later play() waits for a new back() call.
      is_back_ = false;
      break;
    }

    // The callback runs before is_end_ turns true and before the body is hidden.
    if( null != callEnd_ )
      callEnd_();

    is_end_ = true;
    body_.SetActive( false );
  }

  // 再生
  public bool play( Action in_call_end )
  {
    bool ret = false;

    callEnd_ = in_call_end;
    StartCoroutine( logCoroutine() );

    // ret is never changed, so play always returns false.
    return ret;
  }

  // メッセージデータをセット
  public void setMessage( MessageData in_message_data )
  {
    for( int i=0; i<in_message_data.param.Count; ++i )
    {
      // Items are placed 240 units apart going down in list order: index 0 at 0, index 1 at -240.
      float y = -240 * i;

      // アイテム
      GameObject go = GameSystem.instance.pool_system.Spawn( "Adventure", prefab_item_.transform,
                                                             Vector3.zero, Quaternion.identity ,null).gameObject;
      go.transform.parent = scroll_.transform;
      go.transform.localPosition = new Vector3(0.0f, y, 0.0f);
      go.transform.localScale = Vector3.one;
      MessageLogItem item = go.GetComponent<MessageLogItem>();
      MessageData.Param param = in_message_data.param[i];
      item.setMessage( param.name_, param.message_, param.voice_ );
      // Items start hidden; setLogItem shows one by its index in item_list_.
      item.is_active = false;
      item_list_.Add(item);
    }
  }

  // メッセージデータを追加
  public void addMessage( MessageData.Param in_message_param )
  {
    // アイテム
    GameObject go = GameSystem.instance.pool_system.Spawn( "Adventure", prefab_item_.transform,
                                                           Vector3.zero, Quaternion.identity ,null).gameObject;
    go.transform.parent = scroll_.transform;
    go.transform.localPosition = Vector3.one;
    go.transform.localScale = Vector3.one;
    MessageLogItem item = go.GetComponent<MessageLogItem>();
    item.setMessage( in_message_param.name_, in_message_param.message_, in_message_param.voice_ );
    item.is_active = true;
    item_list_.Add(item);

    // Lays out all items again with the newest at y 0 and older ones below it; e.g. three items
    // sit at -480, -240 and 0.
    float y = -240 * (item_list_.Count-1);
    foreach(MessageLogItem item_obj in item_list_)
    {
      item_obj.gameObject.transform.localPosition = new Vector3(0.0f, y, 0.0f);
      y += 240;
    }
  }

  // 選択肢データを追加
  public void addSelect( MessageData.Param in_message_param )
  {
    // アイテム
    GameObject go = GameSystem.instance.pool_system.Spawn( "Adventure", prefab_item_.transform,
                                                           Vector3.zero, Quaternion.identity ,null).gameObject;
    go.transform.parent = scroll_.transform;
    go.transform.localPosition = Vector3.one;
    go.transform.localScale = Vector3.one;
    MessageLogItem item = go.GetComponent<MessageLogItem>();
    item.setSelect( in_message_param.message_ );
    item.is_active = true;
    item_list_.Add(item);

    float y = -240 * (item_list_.Count-1);
    foreach(MessageLogItem item_obj in item_list_)
    {
      item_obj.gameObject.transform.localPosition = new Vector3(0.0f, y, 0.0f);
      y += 240;
    }
  }

  // 表示アイテムのセット
  public void setLogItem( int in_log_id )
  {
    // in_log_id is an index into item_list_ in the order the items were added.
    item_list_[in_log_id].is_active = true;
  }

  // 戻る
  public void back()
  {
    is_back_ = true;
  }

  // 終了
  public void end()
  {
    is_end_ = false;

    foreach(MessageLogItem item in item_list_)
    {
      // Each item goes back to the "Adventure" pool, and the list is then cleared so the next
      // setMessage starts again from index 0.
      GameSystem.instance.pool_system.Despawn( "Adventure" , item.transform, 0 );
    }
    
    item_list_.Clear();

    is_end_ = true;
  }
}
