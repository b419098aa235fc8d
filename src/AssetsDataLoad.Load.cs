using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アセットデータのロード: the download of a file from the resource server into the local folder,
/// and the opening of a downloaded asset bundle.
/// </summary>
public partial class AssetsDataLoad
{
  /// <summary>
  /// サーバーからのダウンロード. Waits for a free slot (at most LOADING_DATA_MAX at once), keeps the
  /// answer as text or bytes, writes it to the local folder (is_write) and records it as loaded in
  /// the version data (is_ver_save); is_load turns true at the end. A failed download throws, so
  /// the caller's catcher names the file.
  /// </summary>
  /// <param name="in_data">格納アセットデータ</param>
  /// <param name="in_is_text">テキストとして受け取るか</param>
  /// <returns>処理列挙値</returns>
  private IEnumerator load( AssetsData in_data, bool in_is_text ){
    in_data.is_load = false;
    while( IsLoadingMax() )yield return null;
    in_data.is_loading  = true;
    ++load_count_;

    WWW www = new WWW( getResourcePath( in_data.is_platform ) + in_data.path + in_data.name );
    yield return www;
    if( !string.IsNullOrEmpty( www.error ) ){
      throw new Exception( www.error );
    }

    if( in_is_text ){
      in_data.text  = www.text;
    }else{
      in_data.bytes = www.bytes;
    }
    www.Dispose();

    if( in_data.is_write ){
      ThreadFile thread_file = in_is_text
        ? thread_file_ctrl_.FileWriteText( getLocalPath( in_data ), in_data.name, in_data.text )
        : thread_file_ctrl_.FileWriteBytes( getLocalPath( in_data ), in_data.name, in_data.bytes );
      while( !thread_file.is_end )yield return null;
    }
    if( in_data.is_ver_save ){
      GameSystem.instance.version_data_ctrl.setLoad( in_data.path, in_data.name, true );
    }

    in_data.is_loading  = false;
    --load_count_;
    in_data.is_load     = true;
  }

  /// <summary>
  /// ローカルのアセットバンドルを開く. Its assets go to assets_list (the first also to assets) and
  /// is_assets turns true; with is_unload the bundle is closed again, keeping the assets. A stop
  /// before the end hands the open requests to DisposeOnFromFileStopped.
  /// </summary>
  /// <param name="in_data">格納アセットデータ</param>
  /// <returns>処理列挙値</returns>
  public IEnumerator AssetBundleLoadFromFile( AssetsData in_data ){
    in_data.is_assets = false;
    AssetBundleCreateRequest  create_request  = AssetBundle.LoadFromFileAsync( getLocalPath( in_data ) + in_data.name );
    AssetBundleRequest        asset_request   = null;
    bool                      is_done         = false;
    try{
      while( !create_request.isDone )yield return null;
      in_data.asset_bundle = create_request.assetBundle;

      asset_request = in_data.asset_bundle.LoadAllAssetsAsync();
      while( !asset_request.isDone )yield return null;

      in_data.assets_list = new List<UnityEngine.Object>( asset_request.allAssets );
      in_data.assets      = in_data.assets_list.Count > 0 ? in_data.assets_list[ 0 ] : null;
      in_data.name_list.Clear();
      foreach( var asset in in_data.assets_list ){
        in_data.name_list.Add( asset.name );
      }
      if( in_data.is_unload ){
        in_data.asset_bundle.Unload( false );
        in_data.asset_bundle = null;
      }
      is_done = true;
      in_data.is_assets = true;
    }finally{
      if( !is_done ){
        StartCoroutine( DisposeOnFromFileStopped( in_data, create_request, asset_request ) );
      }
    }
  }
}
