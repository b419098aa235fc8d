/*
 * Runs the emblem result screen. play starts a coroutine that opens the get and equip panels,
 * waits for both to report open and for its own scale animation to end, and then polls the panels'
 * button flags every frame. A buy press calls the equip API with id 0 and shows the sell message.
 * An entry or change press opens the info panel instead, and confirming there calls the same API.
 * When any API call completes, is_api_ turns true, the loop breaks, both panels close, and is_end_
 * becomes true for the caller to poll. Each panel flag is cleared as soon as it is read, so each
 * press is handled once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultEmblemCtrl : MonoBehaviour {
  //! API処理が終わっているか
  private bool is_api_ = false;
  //! 終了したか
  private bool is_end_ = false;
  //! アニメーション
  [SerializeField] private ScaleAnimation scale_anime_ = null;
  //! 本体
  [SerializeField] private GameObject body_ = null;
  //! 取得したコントローラ
  [SerializeField]
  private ResultEmblemGetCtrl emblem_get_ctrl_ = null;
  //! 装備したコントローラ
  [SerializeField]
  private ResultEmblemEquipCtrl emblem_equip_ctrl_ = null;
  //! 詳細のコントローラ
  [SerializeField]
  private ResultEmblemInfoCtrl emblem_info_ctrl_ = null;
  //! メッセージのコントローラ
  [SerializeField]
  private ResultEmblemMessageCtrl emblem_message_ctrl_ = null;
  //! 紋章価格
  [SerializeField]
  private UILabel emblem_price_ = null;
  //! 紋章装備API
  private equipSymbolAPI equip_symbol_api_ = new equipSymbolAPI();

  #region アクセサ
  //! 終了したか
  public bool is_end {
    get { return is_end_; }
  }
  //! 取得したコントローラ
  public ResultEmblemGetCtrl emblem_get_ctrl {
    get { return emblem_get_ctrl_; }
  }
  //! 装備したコントローラ
  public ResultEmblemEquipCtrl emblem_equip_ctrl {
    get { return emblem_equip_ctrl_; }
  }
  //! 詳細のコントローラ
  public ResultEmblemInfoCtrl emblem_info_ctrl {
    get { return emblem_info_ctrl_; }
  }
  //! メッセージのコントローラ
  public ResultEmblemMessageCtrl emblem_message_ctrl {
    get { return emblem_message_ctrl_; }
  }
  #endregion

  #region コルーチン
  //! 紋章装備コルーチン
  //!param in_equip_id 紋章のID
  private IEnumerator changeCoroutine(int in_equip_id) {
    GameSystem game_system = GameSystem.instance;
    game_system.loading.end();
    //紋章をセットする処理 
    string session_id = game_system.data_system.user_param.session_id;
    // The loop below polls equip_symbol_api_.is_end once per frame, so the message opens only
    // after the request reports it has ended.
    equip_symbol_api_.Request(session_id, in_equip_id);

    while(true) {
      if(equip_symbol_api_.is_end) {
        break;
      }
      yield return null;
    }

    // Id 0 comes from the buy path in playCoroutine and shows the sell message. The info path
    // passes 1 or 2, which shows the set message.
    if (in_equip_id != 0) {
      yield return StartCoroutine(messageCoroutine("紋章をセットしました。"));
    } else {
      yield return StartCoroutine(messageCoroutine("紋章を売却しました。"));
    }
    // Set only after the message has been dismissed; playCoroutine reads it to decide whether to
    // leave its input loop.
    is_api_ = true;

    game_system.loading.end();
  }

  //! メッセージコルーチン
  //!param in_message 表示するメッセージ
  private IEnumerator messageCoroutine(string in_message) {
    emblem_message_ctrl_.init(in_message);
    emblem_message_ctrl_.open();
    while(true) {
      if (emblem_message_ctrl_.is_open) {
        break;
      }
      yield return null;
    }

    while(true) {
      if (emblem_message_ctrl_.is_enter) {
        // Clearing the flag here keeps an old press from closing the next message at once.
        emblem_message_ctrl_.is_enter = false;
        break;
      }
      yield return null;
    }
    // close is started only after the player confirms, and the coroutine then waits for is_close
    // before returning to its caller.
    emblem_message_ctrl_.close();
    while(true) {
      if(emblem_message_ctrl_.is_close) {
        break;
      }
      yield return null;
    }
    yield return null;
  }
   
  //! 詳細コルーチン
  //!param in_equip_id 装備するアイテムのID
  //!param in_symbol_id 現在装備しているアイテムのID
  private IEnumerator infoCoroutine(int in_equip_id, int in_symbol_id) {
    emblem_info_ctrl_.init(in_equip_id,in_symbol_id);
    emblem_info_ctrl_.open();
    while (true) {
      if (emblem_info_ctrl_.is_open) {
        break;
      }
      yield return null;
    }
    while (true) {
      // Cancel leaves is_api_ false, so playCoroutine goes back to waiting for another press.
      if (emblem_info_ctrl_.is_cancel) {
        emblem_info_ctrl_.is_cancel = false;
        break;
      }
      // Confirming runs the whole API call and message before this panel starts to close.
      if (emblem_info_ctrl_.is_entry) {
        emblem_info_ctrl_.is_entry = false;
        yield return StartCoroutine(changeCoroutine(in_equip_id));
        break;
      }
      yield return null;
    }
    emblem_info_ctrl_.close();
    while (true) {
      if (emblem_info_ctrl_.is_close) {
        break;
      }
      yield return null;
    }
    yield return null;
  }

  //! 再生コルーチン
  //!in_symbol_id 表示する紋章ID
  private IEnumerator playCoroutine(int in_symbol_id) {
    // Both flags are reset, so a second play call starts over and is_end reads false until the
    // panels have closed again.
    is_end_ = false;
    is_api_ = false;
    body_.SetActive(true);

    //紋章の価格計算
    SymbolParam symbol_temp_data = new SymbolParam();
    symbol_temp_data.level = 1;
    symbol_temp_data.master_id = in_symbol_id;
    // The price shown is the sell value of a level 1 SymbolParam with this master id.
    emblem_price_.text = symbol_temp_data.CalcSellValue().Value.ToString();

    // init runs before open because both panels' open coroutines use the icon data that init
    // assigns.
    emblem_get_ctrl_.init(in_symbol_id);
    emblem_equip_ctrl_.init();
    emblem_get_ctrl_.open();
    emblem_equip_ctrl_.open();
    scale_anime_.play();
    while (true) {
      if (emblem_get_ctrl_.is_open && emblem_equip_ctrl_.is_open && scale_anime_.isEnd()) {
        break;
      }
      yield return null;
    }
    while (true) {
      if (emblem_get_ctrl_.is_buy) {
        emblem_get_ctrl_.is_buy = false;
        yield return StartCoroutine(changeCoroutine(0));   //売却
        // is_api_ is true only once changeCoroutine has reached its end, so after a finished sale
        // the loop exits.
        if(is_api_) {
          break;
        }
      }
      if (emblem_equip_ctrl_.is_entry) {
        emblem_equip_ctrl_.is_entry = false;
        // A cancelled info panel returns with is_api_ still false, so the loop keeps running.
        yield return StartCoroutine(infoCoroutine(1, in_symbol_id)); //装備
        if (is_api_) {
          break;
        }
      }
      if (emblem_equip_ctrl_.is_change) {
        emblem_equip_ctrl_.is_change = false;
        yield return StartCoroutine(infoCoroutine(2, in_symbol_id)); //変更
        if (is_api_) {
          break;
        }
      }
      yield return null;
    }
    emblem_get_ctrl_.close();
    emblem_equip_ctrl_.close();
    scale_anime_.reverse();
    while (true) {
      if (emblem_get_ctrl_.is_close && emblem_equip_ctrl_.is_close && scale_anime_.isEnd()) {
        break;
      }
      yield return null;
    }
    // Set only after both panels and the animation have finished closing, so a caller polling
    // is_end sees the whole sequence done.
    is_end_ = true;
    yield return null;
  }
  #endregion
  //再生
  public void play(int in_symbol_id) {
    // StartCoroutine runs playCoroutine up to its first yield before returning, so is_end already
    // reads false when play returns.
    StartCoroutine(playCoroutine(in_symbol_id));
  }
}
