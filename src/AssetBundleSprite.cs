/*
 * Shows a texture on an NGUI UITexture by sending a TextureRequest through the requestor base
 * class. While the request is handled, it shows an optional placeholder and a loading indicator
 * taken from the "Menu" pool. OnLoaded puts the first returned texture in place, despawns the
 * indicator and runs the stored callback. Release and ReleaseTexture clear the displayed texture
 * before the base release.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetBundleSprite : TextureRequestorBase
{
    //---------------------------------------------------------------
    // private     メンバ変数
    //---------------------------------------------------------------
    [SerializeField]
    protected UITexture             texture_ = null;

    [SerializeField]
    protected Texture               loading_texture_ = null;

    protected Transform             indicator_ = null;
    private bool                    draw_indicator_ = true;
    public string                   indicator_path_ = "Prefabs/Indicator";
    protected System.Action         load_callback_;

    // Get/Set     プロパティ
    //---------------------------------------------------------------
    protected GameSystem game_system
    {
        get { return GameSystem.instance; }
    }

    //---------------------------------------------------------------
    // Use         メソッド
    //---------------------------------------------------------------
    public void LoadTexture( string asset_data_path, string asset_data_name, string file_name, bool allow_hold_on_memory, System.Action callback = null )
    {

        // The indicator is spawned only when none is showing and drawing is enabled.
        // SetDrawIndicator must be called before LoadTexture to take effect.
        if ( indicator_ == null && draw_indicator_) 
        {
            GameObject indicator_object = Resources.Load(indicator_path_) as GameObject;

            if ( indicator_object != null )
            {
                // The indicator prefab is loaded from Resources by indicator_path_ and parented to
                // this object. If the prefab is missing or the spawn fails, loading goes on
                // without an indicator.
                indicator_ = game_system.pool_system.Spawn("Menu", indicator_object.transform, Vector3.zero, Quaternion.identity, transform);
                if ( indicator_ != null )
                {
                    indicator_.localScale = Vector3.one;
                    indicator_.localPosition = Vector3.zero;

                    // The indicator and its children take this object's layer, so the same cameras
                    // draw them.
                    if ( indicator_.gameObject.layer != gameObject.layer )
                    {
                        indicator_.gameObject.layer = gameObject.layer;
                        NGUITools.SetChildLayer(indicator_.gameObject.transform, indicator_.gameObject.layer);
                    }
                }
            }
        }

        // Without a placeholder, the previous texture stays visible until the new one arrives.
        if ( loading_texture_ != null ) texture_.mainTexture = loading_texture_;

        load_callback_ = callback;
        // is_save_data_ is passed to the request and also decides, in OnLoaded, whether the widget
        // is resized.
        TextureRequest request = new TextureRequest(asset_data_path, asset_data_name, file_name, allow_hold_on_memory, is_save_data_);
        Request(request);
    }

    public void SetDrawIndicator(bool draw_indicator)
    {
        draw_indicator_ = draw_indicator;
    }

    public void SetLoadingTexture(Texture texture)
    {
        loading_texture_ = texture;
    }


    public void ReleaseTexture()
    {
        Release();
    }

    protected override void Release()
    {
        texture_.mainTexture = null;

        base.Release();
    }

    protected override void OnLoaded( List<Texture2D> textures )
    {
        // Only the first texture is used. An empty list throws here, before the indicator is
        // despawned or the callback runs.
        texture_.mainTexture = textures[0];

        if ( indicator_ != null ) 
        {
            game_system.pool_system.Despawn("Menu", indicator_, 0.0f);
            indicator_ = null;
        }

        if ( is_save_data_ ) 
        {
            // MakePixelPerfect sizes the widget to the texture's own dimensions, and only for
            // is_save_data_ requests.
            texture_.MakePixelPerfect();
        }

        if ( load_callback_ != null ) load_callback_();
    }

    public void MakePixelPerfect()
    {
        texture_.MakePixelPerfect();
    }


    public UITexture GetTexture() { return texture_; }

    //---------------------------------------------------------------
    // protected   メンバ変数
    //---------------------------------------------------------------
    public bool                     is_save_data_ = false;
}
