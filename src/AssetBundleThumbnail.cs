/*
 * Puts an image into a UI texture in one of two ways. LoadTexture reads file_path_ and file_name_
 * from streaming assets into texture_, with a loading indicator shown meanwhile. SetIcon hides the
 * texture and requests file_name_ from the thumbnail asset bundle, and OnLoaded shows the result
 * once it arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AssetBundleThumbnail : TextureRequestorBase
{
    //==========================================
    // パス.
    //==========================================
    public string file_path_            = string.Empty;                         // 親パス.
    public string file_name_            = string.Empty;                         // ファイル名パス.

    //==========================================
    // ローカル変数.
    //==========================================
    LoadStreamingAssets load_asset;

    //==========================================
    // 公開変数.
    //==========================================
    [SerializeField] private UITexture texture_;
    [SerializeField] private GameObject indicator_;                             // インジケータ.

    //==========================================
    // プロパティ.
    //==========================================
    protected UITexture ui_texture { get { return ui_texture_ != null ? ui_texture_ : icon_sprite_.ui_texture; } }

    // コールバック関数.
    public System.Action on_load_call_back_;

    //==========================================
    // メソッド.
    //==========================================
    // Use this for initialization.
    // .ab化されたファイルを読み込む場合 NGUI版 //
    public void LoadTexture()
    {
        // インジケータを表示.
        if( indicator_ != null ) indicator_.SetActive( true );

        load_asset = new LoadStreamingAssets();
        // SetTexture is the completion callback; it assigns the loaded texture to texture_ and
        // hides the indicator.
        StartCoroutine( load_asset.ReadTextureOnStreamingAssets( file_path_, file_name_, SetTexture ) );
    }

    // テクスチャを適用.
    private void SetTexture( Texture2D texture )
    {
        texture_.mainTexture  = texture;

        // インジケータを非表示.
        if( indicator_ != null ) indicator_.SetActive( false );
    }

    public void SetEnabled(bool in_enabled)
    {
        texture_.enabled = in_enabled;
    }

    // サムネイル版テスクチャ読み込みコールバック.
    [SerializeField] protected UITexture ui_texture_;
    /// <summary>
    /// ui_texture resolves to ui_texture_ when that is assigned, and otherwise to the UITexture of
    /// icon_sprite_.
    /// </summary>
    [SerializeField] protected AssetBundleIcon icon_sprite_;
    protected override void OnLoaded( List<Texture2D> textures )
    {
        ui_texture.enabled          = true;
        // Only the first loaded texture is used, and the texture is enabled again here after
        // SetIcon hid it.
        ui_texture.mainTexture      = textures[0];
    }

    // アイコン取得.
    public void SetIcon()
    {
        ui_texture.enabled          = false;                                    // メインの画像を非表示.
        // file_name_ must be set before this call, as AlbumPlate does in Loadthumbnail.
        TextureRequest request          = new TextureRequest( "AssetBundle/Thumbnail/", "thumbnail", file_name_, true, false );

        Request( request );
    }
}
