/*
 * Coroutine loaders that make sure an asset, text or binary file is in local storage, then read it
 * into an AssetsData record that serves as both the request and the result. Each public coroutine
 * first compares the local file with the version data to decide whether to run load(). It then
 * polls the record's flags and, for reads, either polls a ThreadFile from thread_file_ctrl_ or
 * starts an asset bundle load. Callers poll is_end, which is set false on entry and true on exit.
 * Every started coroutine is wrapped in LoadCatcher and run with DisposeData as the third
 * argument.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AssetsDataLoad : MonoBehaviour {
  // ---- 定数 ---
  //
  private const int LOADING_DATA_MAX = 5;

  // ---- 変数 ---
  //
  /// <summary> ロード処理 </summary>
  public delegate IEnumerator LoadCall( AssetsData in_data );
  /// <summary>
  /// アセット引き数
  /// </summary>
  public class AssetsArgument {
  }
  /// <summary>
  /// アセットデータ
  /// </summary>
  [System.Serializable]
  public class AssetsData {
    /// <summary>
    /// path is the directory part that getLocalPath appends to the local root; name is appended
    /// after it by callers and is also the key in loading_data_.
    /// </summary>
    public string         path;
    public string         name;
    public string         code                = "utf-8";
    public bool           is_platform;
    public bool           is_resource         = true;
    public bool           is_write            = true;
    public bool           is_ver_save         = true;

    public bool           is_file             = true;
    public bool           is_unload           = true;
    public bool           is_delete           = true;

    public AssetsArgument argument;
    public Action<AssetsData> callback;
    public LoadCall loadcall;

    public byte[]         bytes;
    public string         text                    = string.Empty;

    public UnityEngine.Object               assets;
    public List<UnityEngine.Object>         assets_list             = new List<UnityEngine.Object>( );
    public List<string>                     name_list               = new List<string>( );

    public AssetBundle    asset_bundle;

    /// <summary>
    /// Progress flags shared with the loaders these coroutines start: is_load is polled after
    /// load() starts, and is_assets after AssetBundleLoadFromFile starts. DisposeData uses
    /// is_loading to decide whether to decrement load_count_.
    /// </summary>
    public bool           is_read;
    public bool           is_load;
    public bool           is_assets;
    public bool           is_loading;

    public bool           is_game_version;
    /// <summary>
    /// Written false at the start and true at the end of each coroutine here, so polling it tells
    /// callers when the record is ready.
    /// </summary>
    public bool           is_end;
  }

  /// <summary>
  /// アセット引き数
  /// </summary>
  public class AssetsParam {
    public string         file_path;
    public AssetBundle    assets;
    public byte[]         bytes;
    public string         text;

    public AssetsArgument argument;
    public Action<AssetsParam> callback;
  }


  /// <summary>
  /// Assigned in the inspector; supplies the ThreadFile reads that loadText and loadBinary poll.
  /// </summary>
  [SerializeField]
  private ThreadFileCtrl  thread_file_ctrl_;

  //パスの取得
  public string getResourcePath( bool is_platform ){
    string        temp    = string.Empty;
    var           data_system = GameSystem.instance.data_system;

    // Server base URL from the system data, with the server platform segment appended only for
    // platform-specific entries.
    temp  = data_system.resource_url;
    if( is_platform ){
     temp += UtilityIO.getServerPlatform( );
    }
    return temp;
  }
  //ローカルパスの取得
  public string getLocalPath( AssetsData in_data ){
    string        key = string.Empty;

    // Builds the local directory from the local root, then the local platform segment when
    // is_platform is set, then in_data.path; callers append in_data.name themselves.
    key += UtilityIO.getLocalPath( );
    if( in_data.is_platform ){
      key += UtilityIO.getLocalPlatform( );
    }
    key += in_data.path;

    return key;
  }
 
  //ファイル操作スレッド管理
  public ThreadFileCtrl thread_file_ctrl{
    get{
      return thread_file_ctrl_;
    }
  }

  //----アセットデータ----
  //
  /// <summary>
  /// アセットダウンロード
  /// </summary>
  /// <param name="in_data">格納アセットデータ</param>
  /// <returns>処理列挙値</returns>
  public IEnumerator downloadAsset( AssetsData in_data ){
    bool        is_load = true;

    DEBUG_ASSET_LOG( "----AssetsDataLoad.downloadAsset:"+in_data.name );

    in_data.is_end  = false;
    
    while( IsLoadingData( in_data ) )yield return null;
    // Waiting before adding the name makes a second downloadAsset or loadAsset call for the same
    // name wait until this one removes it.
    loading_data_.Add( in_data.name );

    // A download is skipped only when the local file exists and the version data marks it loaded.
    // For example, a file that is present but has isLoad false still gives is_load true, so it is
    // fetched again.
    if( UtilityIO.File.IsExists( getLocalPath( in_data )+in_data.name ) ){is_load = false;}
    if( !IsLoadExists( in_data ) ){is_load = true;}
    yield return null;
    if( is_load ){
      // load() runs as its own coroutine inside LoadCatcher. This coroutine only polls
      // in_data.is_load and does not finish until that flag becomes true.
      coroutine_manager.Run(
        new LoadCatcher(
          load( in_data ,false ), "downloadAsset" , in_data)
        ,null
        , () => DisposeData(in_data)
      );
      while(true){
        if( in_data.is_load )break;
        yield return null;
      }
      yield return null;
    }
    // Released only after the load finished, so a waiter in IsLoadingData resumes on a later
    // frame.
    loading_data_.Remove( in_data.name );
    in_data.is_end  = true;
  }
  /// <summary>
  /// バイナリダウンロード
  /// </summary>
  /// <param name="in_data">格納アセットデータ</param>
  /// <returns>処理列挙値</returns>
  public IEnumerator downloadBinary( AssetsData in_data ){
    bool        is_load = true;
    DEBUG_ASSET_LOG( "----AssetsDataLoad.downloadBinary:"+in_data.name );
    in_data.is_end  = false;

    // Same decision as downloadAsset, but without the loading_data_ gate, so calls for one name
    // are not serialized here.
    if( UtilityIO.File.IsExists( getLocalPath( in_data )+in_data.name ) ){is_load = false;}
    if( !IsLoadExists( in_data ) ){is_load = true;}
    yield return null;
    if( is_load ){
      GameSystem.instance.coroutine_manager.Run(
        new LoadCatcher(
          load( in_data ,false ) , "downloadBinary" ,in_data)
        ,null
        , () => DisposeData(in_data)
      );
      while(true){
        if( in_data.is_load )break;
        yield return null;
      }
      yield return null;
    }
    in_data.is_end  = true;
  }

  /// <summary>
  /// テキストダウンロード
  /// </summary>
  /// <param name="in_data">格納アセットデータ</param>
  /// <returns>処理列挙値</returns>
  public IEnumerator downloadText( AssetsData in_data ){
    bool        is_load = true;
    DEBUG_ASSET_LOG( "----AssetsDataLoad.downloadText:"+in_data.name );
    in_data.is_end  = false;

    if( UtilityIO.File.IsExists( getLocalPath( in_data )+in_data.name ) ){is_load = false;}
    if( !IsLoadExists( in_data ) ){is_load = true;}
    yield return null;
    if( is_load ){
      // Passes true as load()'s second argument, as loadText does; the binary and asset paths pass
      // false.
      GameSystem.instance.coroutine_manager.Run(
        new LoadCatcher(
          load( in_data ,true ), "downloadText", in_data)
        ,null
        , () => DisposeData(in_data)
      );
      while(true){
        if( in_data.is_load )break;
        yield return null;
      }
      yield return null;
    }
    in_data.is_end  = true;
  }

  /// <summary>
  /// テキストロード
  /// </summary>
  /// <param name="in_data">格納アセットデータ</param>
  /// <returns>処理列挙値</returns>
  public IEnumerator loadText( AssetsData in_data ){
    bool        is_load = true;
    DEBUG_ASSET_LOG( "----AssetsDataLoad.loadText:"+in_data.name );
    in_data.is_end  = false;
    if( UtilityIO.File.IsExists( getLocalPath( in_data )+in_data.name ) ){is_load = false;}
    if( !IsLoadExists( in_data ) ){is_load = true;}
    yield return null;
    if( is_load ){
      coroutine_manager.Run(
        new LoadCatcher(
          load( in_data ,true ), "loadText", in_data)
        ,null
        , () => DisposeData(in_data)
      );
      while(true){
        if( in_data.is_load )break;
        yield return null;
      }
      yield return null;
    }
    // The local file is read when is_file is set or when no download was needed. A freshly
    // downloaded entry with is_file false keeps whatever text it already had.
    if( in_data.is_file || is_load == false ){
      ThreadFile  thread_file = thread_file_ctrl_.FileReadText(
                                          getLocalPath( in_data ) ,
                                          in_data.name );
      while(true){
        if( thread_file.is_end )break;
        yield return null;
      }

      in_data.text = string.Copy( thread_file.text );
    }
    // The callback runs before is_end is set, so code polling is_end sees the record only after
    // the callback has handled it.
    if( in_data.callback != null ){in_data.callback( in_data );}
    in_data.is_end  = true;
    yield return null;
  }
  /// <summary>
  /// バイナリロード
  /// </summary>
  /// <param name="in_data">格納アセットデータ</param>
  /// <returns>処理列挙値</returns>
  public IEnumerator loadBinary( AssetsData in_data ){
    DEBUG_ASSET_LOG( "----AssetsDataLoad.loadBinary:"+in_data.name );
    in_data.is_end  = false;
    bool        is_load = true;

    if( UtilityIO.File.IsExists( getLocalPath( in_data )+in_data.name ) ){is_load = false;}
    if( !IsLoadExists( in_data ) ){is_load = true;}

    yield return null;
    if( is_load ){
      coroutine_manager.Run(
        new LoadCatcher(
          load( in_data ,false) , "loadBinary" , in_data)
        ,null
        , () => DisposeData(in_data)
      );
      while(true){
        if( in_data.is_load )break;
        yield return null;
      }
      yield return null;
    }
    if( in_data.is_file || is_load == false ){
      ThreadFile  thread_file = thread_file_ctrl_.FileReadBytes(
                                          getLocalPath( in_data ) ,
                                          in_data.name );
      while(true){
        if( thread_file.is_end )break;
        yield return null;
      }
      // Copies into a new array so in_data.bytes does not share the buffer held by thread_file.
      in_data.bytes = new byte[thread_file.bytes.Length];
      System.Buffer.BlockCopy( thread_file.bytes , 0 , in_data.bytes , 0 ,
          thread_file.bytes.Length );
    }
    if( in_data.callback != null ){in_data.callback( in_data );}
    in_data.is_end  = true;
    yield return null;
  }
  /// <summary>
  /// アセットロード
  /// </summary>
  /// <param name="in_data">格納アセットデータ</param>
  /// <returns>処理列挙値</returns>
  public IEnumerator loadAsset( AssetsData in_data ){
    DEBUG_ASSET_LOG("----AssetsDataLoad.loadAsset:"+in_data.name);
    in_data.is_end  = false;

    while( IsLoadingData( in_data ) )yield return null;
    loading_data_.Add( in_data.name );

    bool        is_load = true;
    if( UtilityIO.File.IsExists( getLocalPath( in_data )+in_data.name ) ){is_load = false;}
    if( !IsLoadExists( in_data ) ){is_load = true;}
    yield return null;
    if( is_load ){
      coroutine_manager.Run(
        new LoadCatcher(
          load( in_data ,false) , "loadAsset_is_load" , in_data)
        ,null
        , () => DisposeData(in_data)
      );
      while(true){
        if( in_data.is_load )break;
        yield return null;
      }
      yield return null;
    }
    // The bundle is opened from the local file whether or not a download ran, and this coroutine
    // then waits for is_assets.
    coroutine_manager.Run(
      new LoadCatcher(
        AssetBundleLoadFromFile( in_data ), "loadAsset_not_load" , in_data)
      ,null
      , () => DisposeData(in_data)
    );

    while(true){
      if( in_data.is_assets )break;
      yield return null;
    }

    if( in_data.callback != null ){in_data.callback(in_data);}

    yield return null;

    // The name is released only after the callback, so another loadAsset or downloadAsset for the
    // same name cannot start first.
    loading_data_.Remove( in_data.name );
    in_data.is_end  = true;
  }
  //アセットの読み込みに失敗した場合、どのファイルが
  //失敗したかをエラー情報に付け加えて、全体的に落とす
  //ゲーム起動直後にこれが起こる場合は、辞める場所が
  //ない可能性がある。ダウンロード画面からならばタイ
  //トルに戻ることが可能
  private class LoadCatcher : CatchableCoroutine
  {
      AssetsData in_data_;
      String method_name_;
      public LoadCatcher(IEnumerator load_method , String method_name ,AssetsData in_data) :
          base(load_method)
      {
          in_data_ = in_data;
          method_name_ = method_name;
      }

      /// <summary>
      /// Rethrows with a space-joined message. For example, message x, method loadAsset_is_load,
      /// path a/ and name b give "x loadAsset_is_load Failed file: a/b".
      /// </summary>
      protected override void OnCaught(Exception e)
      {
          var ss = String.Join(" ", new [] { e.Message ,method_name_,  "Failed file:" , in_data_.path + in_data_.name });

          throw new Exception(ss);
      }
  }

  /// <summary>
  /// Teardown for an interrupted bundle load. It waits for the asset request and then the create
  /// request to finish, because a create request's bundle can only be unloaded once it is done. It
  /// then clears the record's asset fields and is_assets. A null request is skipped.
  /// </summary>
  private IEnumerator DisposeOnFromFileStopped(AssetsData out_data
                                               , AssetBundleCreateRequest out_create_request
                                               , AssetBundleRequest in_asset_request)
  {
    DEBUG_DISPOSE_LOG(out_data.name, "disposing started.");

    if (in_asset_request != null)
    {
        while (in_asset_request.isDone == false)
            yield return null;

        DEBUG_DISPOSE_LOG(out_data.name, "AB request ended.");
    }


    if (out_create_request != null)
    {
        while (out_create_request.isDone == false)
            yield return null;

        DEBUG_DISPOSE_LOG(out_data.name, "Create request ended.");

        if (out_create_request.assetBundle != null)
        {
            // Unload(false) frees the bundle but leaves objects already loaded from it in memory.
            out_create_request.assetBundle.Unload(false);
            DEBUG_DISPOSE_LOG(out_data.name, "unload in disposing ended.");
        }
        else
        {
            DEBUG_DISPOSE_LOG(out_data.name, "unloading may be already done in Main Progress.");
        }
    }

    out_data.assets             = null;
    out_data.assets_list.Clear();
    out_data.asset_bundle       = null;
    out_data.is_assets          = false;
  }

  // ---- ローディングデータ ---
  //
  /// <summary> ロード中のデータ名リスト </summary>
  private List<string>        loading_data_                   = new List<string>( );

  /// <summary>
  /// ローディング中のファイルか確認
  /// </summary>
  /// <param name="in_data">格納データ</param>
  /// <returns>ローディング中のとき true</returns>
  private bool IsLoadingData( AssetsData in_data ){
    foreach( var loading_data in loading_data_ ){
      if( in_data.name == loading_data )
        return true;
    }
    return false;
  }

  /// <summary>
  /// ロード済みかチェック
  /// </summary>
  /// <param name="in_data">格納アセットデータ</param>
  /// <returns>ロード済みであるとき true</returns>
  public bool IsLoadExists( AssetsData in_data ){
    bool                      result  = true;

    // True only when the version data marks this path and name as loaded; the loaders treat false
    // as a reason to download even if a local file exists.
    if(
        GameSystem.instance.version_data_ctrl.isLoad( in_data.path , in_data.name )
      == false
    ){
        result  = false;
    }
    return result;
  }

  //アセットデータの廃棄
  /// <summary>
  /// アセットデータ廃棄
  /// </summary>
  /// <param name="garbage">廃棄アセットデータ</param>
  private void DisposeData( AssetsData   garbage
                                      ){
    // Clears the asset references and unloads the bundle with Unload(false), which keeps objects
    // already loaded from it.
    if( garbage == null ){return;}
    if( garbage.assets_list != null ){
      garbage.assets_list.Clear( );
    }
    garbage.assets  = null;
    if( garbage.asset_bundle != null ){
      garbage.asset_bundle.Unload( false );
    }
    if( garbage.is_loading == true ){
      if( true ){
        garbage.is_loading = false;
        // Guarded by is_loading, so calling DisposeData twice on one record decrements the count
        // only once.
        --load_count_;
      }
    }
  }

  public void LoadingDataClear(){
    // Forgets every in-flight name, so coroutines waiting in IsLoadingData continue on their next
    // frame even if an earlier load is still running.
    loading_data_.Clear();
  }
  /// <summary>
  /// ロードが許容数を超えていないかチェック
  /// </summary>
  /// <returns>許容数に達しているとき true</returns>
  private bool IsLoadingMax( )
  {
    var result = true;

    // True once load_count_ reaches LOADING_DATA_MAX; for example, 4 running loads gives false and
    // 5 gives true.
    if (load_count_ < LOADING_DATA_MAX)
    {
      result = false;
    }
    return result;
  }

  /// <summary>
  /// Empty bodies, so the debug log calls in this class produce no output.
  /// </summary>
  private void DEBUG_ASSET_LOG ( string msg )
  {
  }

  private void DEBUG_DISPOSE_LOG ( string bundle_name, string msg )
  {

  }

  private CoroutineManager      coroutine_manager
  {
      get
      {
          // Looked up on each access; downloadBinary reaches the same manager through GameSystem
          // directly.
          return GameSystem.instance.coroutine_manager;
      }
  }

  /// <summary> ロード中のアセットデータの数 </summary>
  private int                 load_count_;
}
