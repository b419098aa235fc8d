/*
 * Shows a vertical list of choice items taken from the "Adventure" pool, with a mask behind them.
 * init spawns and places hidden items, setMessage fills them and open shows them. is_select polls
 * for a pushed item, records its index and hides everything, and end returns the items to the
 * pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Utage;

// メッセージセレクトクラス
public class MessageSelect : MonoBehaviour {

  // 選択ID
  private int select_id_ = -1;

  // プレファブアイテム
  [SerializeField]
  private GameObject prefab_item_;
  // マスクオブジェクト
  [SerializeField]
  private GameObject mask_obj_;

  // セレクトアイテムリスト
  private List<MessageSelectItem> item_list_ = new List<MessageSelectItem>();

  // 選択ID返却
  public int select_id {
    get{ return select_id_; }
  }

  // 選択メッセージID返却
  public int select_message_id {
    get {
      int ret = -1;
      // Returns -1 until a choice is made, and otherwise the message id stored on the chosen item.
      if( 0 > select_id_ )
      {
      }
      else
      {
        ret = item_list_[select_id_].message_id;
      }
      return ret;
    }
  }

  // 初期化
  public void init( int in_scene_no, int in_item_num )
  {
    // Integer division sets the top position; e.g. 3 items sit at 180, 0 and -180, while 4 items
    // sit at 360, 180, 0 and -180.
    float y = (in_item_num/2) * 180;

    item_list_.Clear();

    for( int i=0; i<in_item_num; i++ )
    {
      // アイテム
      GameObject go = GameSystem.instance.pool_system.Spawn( "Adventure", prefab_item_.transform,
                                                             Vector3.zero, Quaternion.identity ,null).gameObject;
      go.transform.parent = this.transform;
      go.transform.localPosition = new Vector3(0.0f, y, 0.0f);
      go.transform.localScale = Vector3.one;
      go.SetActive(false);
      MessageSelectItem item = go.GetComponent<MessageSelectItem>();
      // item.init clears the item's pushed flag, so a reused item does not report an old choice.
      item.init( in_scene_no );
      // Items at odd indexes have their frame flipped horizontally.
      item.flipFrameSprite( (i%2) == 0 ? false : true );
      item_list_.Add(item);
      y -= 180;
    }

    mask_obj_.SetActive(false);
    // -1 means nothing has been chosen yet; end() resets it the same way.
    select_id_ = -1;
  }

  // 終了
  public void end( int in_scene_no )
  {
    foreach( MessageSelectItem select_item in item_list_ )
    {
      select_item.end( in_scene_no );
      GameSystem.instance.pool_system.Despawn( "Adventure" , select_item.transform, 0 );
      select_item.gameObject.SetActive(false);
    }

    item_list_.Clear();
    select_id_ = -1;
  }

  // 選択メッセージセット
  public void setMessage( int in_select_id, string in_message, int in_message_id )
  {
    // Indexes beyond the spawned items are ignored.
    if( (in_select_id < item_list_.Count) )
    {
      item_list_[in_select_id].setMessage( in_message, in_message_id );
    }
  }

  // セレクト開く
  public void open( int in_scene_no )
  {
    foreach( MessageSelectItem item in item_list_ )
    {
      item.gameObject.SetActive(true);
    }
    mask_obj_.SetActive(true);
  }

  // 選択メッセージフラグ返却
  public bool is_select( int in_scene_no )
  {
    bool ret = false;
    for( int i=0; i<item_list_.Count; i++ )
    {
      MessageSelectItem item = item_list_[i];
      // All items are checked, so if several were pushed the highest index wins.
      if( item.is_push )
      {
        ret = true;
        select_id_ = i;
      }
    }

    if( ret )
    {
      foreach( MessageSelectItem item in item_list_ )
      {
        item.gameObject.SetActive( false );
      }
      mask_obj_.SetActive(false);
    }

    return ret;
  }
}
