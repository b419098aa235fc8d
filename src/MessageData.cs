/*
 * Holds a list of message entries (Param) parsed from comma-separated text, either five fields per
 * entry from a .txt file or 22-column rows from a .csv file with per-column names and messages.
 * load and loadCsv start coroutines that hand an AssetsData request to assets_data_load.loadText
 * with loadText or loadCsv as the callback. The callback parses the text into param_ and sets
 * is_end, after which the coroutine sets is_load_. download and downloadCsv take the same route
 * through downloadText, but with no callback and no parsing. Every parse clears param_ first, and
 * every message passes through SetUserName so "[user]" becomes the player's name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Utage;

// メッセージデータ
public class MessageData : MonoBehaviour {

  // 構造体
  [Serializable]
  public class Param {
    /// <summary>
    /// index_, name_, plate_ and voice_ are read from .txt entries; CSV entries set index_ and
    /// plate_ to 0 and fill the two lists instead.
    /// </summary>
    public int index_;
    public int plate_;
    public string name_;
    public string voice_;
    public string message_;
    public List<string> name_list_ = new List<string>();
    public List<string> message_list_ = new List<string>();

    public Param ( ) {
      name_ = string.Empty;
      voice_ = string.Empty;
      message_ = string.Empty;
    }
  }

  // ロード済みフラグ
  private bool is_load_;
  // パラメータ
  private List<Param> param_ = new List<Param>();

  // ロード済みフラグ返却
  public bool is_load {
    get{ return is_load_; }
  }

  // パラメータ返却
  public List<Param> param {
    get{ return param_; }
  }

  // テキスト解析
  private bool IsTextTag( string in_text, bool in_tag )
  {
    // Returns true on "[" or when already inside a tag, and false on "]"; any other character
    // keeps the in_tag value.
    bool ret = false;

    if( in_tag )
    {
      ret = true;
    }
    if( in_text == "[" )
    {
      ret = true;
    }
    if( in_text == "]" )
    {
      ret = false;
    }
    return ret;
  }

  // テキスト埋め
  private string FillText( string in_text, string in_org, int in_index )
  {
    string org_text;
    bool is_tag = false;

    for( int i=in_index+1; i<in_org.Length; i++ )
    {
      org_text = in_org.Substring(i, 1);
      bool check = IsTextTag( org_text, is_tag );
      // Skips the character while inside a tag and also on the closing "]" that ends one, so tag
      // text adds no padding.
      if( check || is_tag != check )
      {
        is_tag = check;
        continue;
      }
      if( org_text == "\n" )
      {
        in_text += "\n";
        continue;
      }
      else if( org_text == "\r" )
      {
        continue;
      }
      else
      {
        // Every other character becomes one full-width (ideographic) space, so the result follows
        // the line layout of in_org without its text.
        in_text += "　";
        continue;
      }

    }
    return in_text;
  }

  // ダウンロードコルーチン
  private IEnumerator downloadCoroutine( string in_file_path, string in_file_name )
  {
    // Cleared first so callers polling is_load wait for this download to finish.
    is_load_ = false;

    GameSystem game_system = GameSystem.instance;

    AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData();
    data.path = in_file_path;
    data.name = in_file_name + ".txt";
    data.is_platform = false;
    // With no callback, nothing in this class sets data.is_end, so the loop below ends only when
    // downloadText sets it.
    data.callback = null;

    StartCoroutine( game_system.assets_data_load.downloadText(data) );

    while(true)
    {
      if( false == data.is_end )
      {
        yield return null;
        continue;
      }
      break;
    }

    is_load_ = true;
    yield return null;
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
    // loadText parses the received text into param_ and sets data.is_end, which ends the wait
    // below.
    data.callback = loadText;

    StartCoroutine( game_system.assets_data_load.loadText(data) );

    while(true)
    {
      if( false == data.is_end )
      {
        yield return null;
        continue;
      }
      break;
    }

    is_load_ = true;
    yield return null;
  }

  // ダウンロードコルーチン
  private IEnumerator downloadCsvCoroutine( string in_file_path, string in_file_name )
  {
    is_load_ = false;

    GameSystem game_system = GameSystem.instance;

    AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData();
    data.path = in_file_path;
    data.name = in_file_name + ".csv";
    data.is_platform = false;
    data.callback = null;

    StartCoroutine( game_system.assets_data_load.downloadText(data) );

    while(true)
    {
      if( false == data.is_end )
      {
        yield return null;
        continue;
      }
      break;
    }

    is_load_ = true;
    yield return null;
  }

  // ロードコルーチン
  private IEnumerator loadCsvCoroutine( string in_file_path, string in_file_name )
  {
    is_load_ = false;

    GameSystem game_system = GameSystem.instance;

    AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData();
    data.path = in_file_path;
    data.name = in_file_name + ".csv";
    data.is_platform = false;
    // The loadCsv overload taking AssetsData is used here as the callback, not the public overload
    // taking a path.
    data.callback = loadCsv;

    StartCoroutine( game_system.assets_data_load.loadText(data) );

    while(true)
    {
      if( false == data.is_end )
      {
        yield return null;
        continue;
      }
      break;
    }

    is_load_ = true;
    yield return null;
  }

  // テキストロード
  public void loadText( AssetsDataLoad.AssetsData in_data )
  {
    SetParam( in_data.text);
    in_data.is_end = true;
  }

  // テキストロード
  public void loadCsv( AssetsDataLoad.AssetsData in_data )
  {
    SetParamCsv( in_data.text );
    in_data.is_end = true;
  }

  // ロード完了時に呼び出し
  public void loadEnd( AssetsDataLoad.AssetsParam param )
  {
    SetParam( param.text );
    // Unlike the callbacks, this sets is_load_ directly, because no coroutine is waiting on an
    // AssetsData.
    is_load_ = true;
  }

  // メッセージ設定
  private void SetParam( string text )
  {
    // Splits on every comma, so a comma inside a message would split it into two fields and shift
    // every following entry.
    string[] text_param = text.Split( new[]{','} );

    // Clears the old entries, then takes five fields per entry; e.g. "1,Name,0,v01,Hello," splits
    // into six strings with an empty last one, so i runs only at 0 and the entry gets index 1,
    // name "Name", plate 0, voice "v01" and message "Hello".
    param_.Clear();

    // 解析
    for( int i=0; i<text_param.Length-1; i+=5 )
    {
      Param message = new Param();

      message.index_ = Utility.intParse( text_param[i] );
      message.name_  = text_param[i+1];
      message.plate_ = Utility.intParse(text_param[i+2]);
      message.voice_ = text_param[i+3];
      message.message_ = SetUserName( text_param[i+4] );
      param_.Add( message );
    }
  }

  // メッセージCSV設定
  private void SetParamCsv( string text )
  {
    string[] text_param = text.Split( new[]{','} );

    // Clears the old entries; the loop then skips the first 44 fields and takes 22 per entry, e.g.
    // with 110 fields i runs at 44 and 66, and stops at 88 because 88 < 88 is false.
    param_.Clear();

    // 解析
    for( int i=44; i<text_param.Length-22; i+=22 )
    {
      Param message = new Param();

      message.index_ = 0;
      message.plate_ = 0;
      message.voice_ = string.Empty;

      for( int ii=0; ii<21; ii++ )
      {
        // The names are always read from fields 1 to 21, whatever the value of i, so every entry
        // gets the same name list.
        message.name_list_.Add( text_param[ii+1] );
      }
      message.name_ = message.name_list_[0];

      for( int ii=0; ii<21; ii++ )
      {
        // Double quotes are removed from each message cell, fields i+1 to i+21, before the user
        // name is inserted.
        string message_text = text_param[i+ii+1].Replace("\"", string.Empty);
        message.message_list_.Add(SetUserName(message_text));
      }
      message.message_ = message.message_list_[0];

      param_.Add( message );
    }
  }
    
  // ユーザー名置き換え
  public string SetUserName( string in_text )
  {
    GameSystem game_system = GameSystem.instance;
    DataSystem data_system  = game_system.data_system;

    string user_name = data_system.user_param.user_name;

    // Every "[user]" is replaced with user_name from user_param.
    in_text = in_text.Replace("[user]", user_name);

    return in_text;
  }

  // ダウンロード（パス、ファイル名）
  public void download( string in_file_path, string in_file_name )
  {
    StartCoroutine( downloadCoroutine( in_file_path, in_file_name ) );
  }

  // ロード（パス、ファイル名）
  public void load( string in_file_path, string in_file_name )
  {
    StartCoroutine( loadCoroutine( in_file_path, in_file_name ) );
  }

  // ダウンロード（パス、ファイル名）
  public void downloadCsv( string in_file_path, string in_file_name )
  {
    StartCoroutine( downloadCsvCoroutine( in_file_path, in_file_name ) );
  }

  // ロード（パス、ファイル名）
  public void loadCsv( string in_file_path, string in_file_name )
  {
    StartCoroutine( loadCsvCoroutine( in_file_path, in_file_name ) );
  }
}
