/*
 * Shows a tips card during a load. Public play takes one category's entries from TipsData, loads
 * their unique background and icon names from the tips asset bundle, and stores each texture back
 * into TipsData by name. It then fills the screen from the first entry, fades in and waits for
 * stop(). After that it fades out to the given color, hides everything and, when end_fade is set,
 * fades back in. Init, load and show each run as their own coroutine, which the outer coroutine
 * polls in turn through is_init_, is_load_ and is_playing_.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.UI;
using UnityEngine;

public class LoadingTipsCtrl : MonoBehaviour
{
    /// <summary>
    /// ロード演出の種類 (the tips category that play takes)
    /// </summary>
    public enum LOADING_TYPE
    {
        SIMPLE = 201,   //!< メニュー間の黒いロード
    }

    //  読み込むデータ
    [System.Serializable]
    public class TexParam
    {
        public Texture texture      = null;
        public string name          = string.Empty;
    };

    [SerializeField]
    GameObject body_ = null;
    [SerializeField]
    UITexture bg_tex_ = null;
    [SerializeField]
    Texture bg_texture_ = null;
    [SerializeField]
    TipsData tips_data_ = null;
    [SerializeField]
    AssetsDataLoad assets_data_load_ = null;
    [SerializeField]
    LoadingMemoria memoria_ = null;
    /// <summary>
    /// Replaced with the category's list on each run; setParam reads only its first entry.
    /// </summary>
    List<TipsData.Param> tips_param_list_ = new List<TipsData.Param>();
    /// <summary>
    /// Unique texture names for the current run; a name used as both background and icon appears
    /// once.
    /// </summary>
    List<TexParam> texture_list_ = new List<TexParam>();
    [SerializeField]
    List<LoadingTips> tips_list_ = new List<LoadingTips>();

    bool is_init_ = false;      //  初期化
    bool is_load_ = false;      //  読み込み
    bool is_play_ = false;      //  プレイ
    /// <summary>
    /// True from the start of the show step until its last line, while is_play_ is true only from
    /// the end of the fade-in until teardown.
    /// </summary>
    bool is_playing_ = false;   //  プレイ中
    bool is_end_ = false;       //  終わり

    bool is_tips_ = false;      //  ヒント中
    /// <summary>
    /// Set by stop(); reset when play() starts a new run, so a stop() during its init or load still
    /// ends it once the card is shown.
    /// </summary>
    bool play_end_ = false;     
    /// <summary>
    /// Decides whether the screen fades back in after the card is hidden; it is read at the end of
    /// the show step, so it can change while the card is up.
    /// </summary>
    bool end_fade_ = false;

    //	アクセサー
    //-----------------------------------
    public bool is_init { get{ return this.is_init_; } }
    public bool is_load { get{ return this.is_load_; } }
    public bool is_play { get{ return this.is_play_; } }
    public bool is_end  { get{ return this.is_end_; } }
    public bool end_fade {
        get{ return this.end_fade_; }
        set{ this.end_fade_ = value; }
    }

    //	読み込み
    //-----------------------------------
    //  テクスチャー読み込み
    public void loadTex( AssetsDataLoad.AssetsData in_data )
    {
        // The texture is stored under the name that was requested; a non-texture asset only logs
        // an error.
        if( in_data.assets is Texture )
        {
            Texture texture = in_data.assets as Texture;
            this.tips_data_.SetTex( in_data.name , texture );
        }
        else
        {
            Debug.LogError( "LoadingTipsCtrl Not Tex!!" );
        }
    }

    private System.Collections.IEnumerator initCoroutine( int in_category )
    {
        this.is_init_ = false;
        this.texture_list_.Clear();
        this.tips_param_list_ = this.tips_data_.GetCategoryList( in_category );

        foreach( var param in this.tips_param_list_ )
        {
            // Example: entries with (bg "a", icon "b") and (bg "a", icon "") give the list "a",
            // "b": empty names are skipped and isTexList finds repeats.
            if( param.bg_name != string.Empty )
            {
                bool is_tex = this.isTexList( param.bg_name , this.texture_list_ );
                if( !is_tex )
                {
                    TexParam tex_param = new TexParam();
                    tex_param.name = param.bg_name;
                    this.texture_list_.Add( tex_param );
                }
            }
            if( param.icon_name != string.Empty )
            {
                bool is_tex = this.isTexList( param.icon_name , this.texture_list_ );
                if( !is_tex )
                {
                    TexParam tex_param = new TexParam();
                    tex_param.name = param.icon_name;
                    this.texture_list_.Add( tex_param );
                }
            }
        }

        // is_init_ turns true one frame after the list is built.
        yield return null;
        
        this.is_init_ = true;
    }

    private System.Collections.IEnumerator loadTexCoroutine()
    {
        this.is_load_ = false;
        
        List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData>();

        // One request per unique name; with an empty list the wait below passes on its first
        // check, one frame later.
        foreach( var param in this.texture_list_ )
        {
            AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData
                {
                    path             = "AssetBundle/Tips/",
                    name             = param.name,
                    is_platform      = true,
                    callback         = this.loadTex,
                    loadcall         = this.assets_data_load_.loadAsset
                };
            
            data_list.Add( data );
        }

        foreach( var data in data_list )
        {
            this.StartCoroutine( data.loadcall( data ) );
        }

        yield return null;

        // Checks every request each frame and leaves only when all of them report is_end.
        while( true )
        {
            bool is_end = true;
            foreach( var data in data_list )
            {
                if( !data.is_end )
                {
                    is_end = false;
                }
            }

            if( is_end )
            {
                break;
            }

            yield return null;
        }

        this.is_load_ = true;
    }

    //  プレイ
    //-----------------------------------
    //  設定する
    private void setParam()
    {
        // Throws ArgumentOutOfRangeException when the category has no entries; only the first
        // entry is ever shown.
        TipsData.Param param = this.tips_param_list_[0];
        if( param.bg_texture != null )
        {
            this.bg_tex_.mainTexture = param.bg_texture;
        }
        else
        {
            // An entry without a background texture falls back to bg_texture_, set in the
            // inspector.
            this.bg_tex_.mainTexture = bg_texture_;
        }

        //  ヒント
        if( param.type == 0 )
        {
            // Type 0 fills the tips card and type 1 the memoria panel; any other type shows only
            // the background.
            this.tips_list_[0].SetParam( param );
        }
        else if( param.type == 1 )
        {
            this.memoria_.SetParam( param );
        }
    }

    private System.Collections.IEnumerator playCoroutine( Color in_color , bool in_end_fade )
    {
        this.is_playing_    = true;
        this.is_play_       = false;

        this.setParam();

        this.body_.SetActive(true);
        // now_loading runs for as long as the card is up and is stopped during teardown.
        GameSystem.instance.now_loading.play();

        Fade.instance.fade_in( 500 );
        while( true )
        {
            if( Fade.instance.is_end )
            {
                break;
            }
            yield return null;
        }

        this.is_play_ = true;

        //  終了するまで待つ
        while( true )
        {
            // Nothing but stop() ends this wait.
            if( this.play_end_ )
            {
                break;
            }
            yield return null;
        }

        Fade.instance.fade_out( in_color , 500 );
        while( true )
        {
            if( Fade.instance.is_end )
            {
                break;
            }
            yield return null;
        }

        // The fade speed is reset after the fade-out, before teardown.
        Fade.instance.reset_speed();

        //  終了
        yield return null;
        // Both views are stopped, whichever of them was shown.
        this.tips_list_[0].stop();
        this.memoria_.stop();
        this.body_.SetActive(false);
        GameSystem.instance.now_loading.stop();

        yield return null;

        // Reads the end_fade_ field rather than the in_end_fade argument.
        if( this.end_fade_ )
        {
            Fade.instance.fade_in( 0 );
            while( true )
            {
                if( Fade.instance.is_end )
                {
                    break;
                }
                yield return null;
            }
        }

        this.is_play_       = false;
        this.is_playing_    = false;
    }

    private System.Collections.IEnumerator playCoroutine( Color in_color , int in_category , bool in_end_fade)
    {
        // Set first, so a play() call during this run does not start a second one.
        this.is_tips_ = true;
        this.init( in_category );
        while( true )
        {
            if( this.is_init_ )
            {
                break;
            }
            yield return null;
        }

        this.load();
        while( true )
        {
            if( this.is_load_ )
            {
                break;
            }
            yield return null;
        }

        // Waits on is_playing_ because is_play_ is already false again during the fade-out and
        // teardown.
        this.play( in_color , in_end_fade );
        while( true )
        {
            if( !this.is_playing_ )
            {
                break;
            }
            yield return null;
        }

        this.is_tips_ = false;
    }

    //	終わり
    //=========================================================
    private System.Collections.IEnumerator endCoroutine()
    {
        // is_end_ drops and rises again one frame later; it is separate from the play run's flags.
        this.is_end_ = false;

        yield return null;

        this.is_end_ = true;
    }


    //	ローカル
    //=========================================================
    private bool isTexList( string in_tex_name , List<TexParam> in_tex_list )
    {
        bool ret = false;
        // Scans the whole list without stopping early and returns true if any name matches.
        foreach( var tex in in_tex_list )
        {
            if( tex.name == in_tex_name )
            {
                ret = true;
            }
        }

        return ret;
    }

    private void init( int in_category )
    {
        this.StartCoroutine( this.initCoroutine( in_category ) );
    }

    private void load()
    {
        this.StartCoroutine( this.loadTexCoroutine() );
    }

    private void play( Color in_color , bool in_end_fade = true )
    {
        this.StartCoroutine( this.playCoroutine( in_color , in_end_fade ) );
    }

    //	パブリック
    //=========================================================
    public void play( Color in_color , int in_category , bool in_end_fade = true )
    {
        // Set even while a run is active, so a repeated call can change whether the current run
        // fades back in.
        this.end_fade_ = in_end_fade;
        if( !this.is_tips_ )
        {
            this.play_end_ = false;
            this.StartCoroutine( this.playCoroutine( in_color , in_category , in_end_fade ) );
        }
    }

    public void stop()
    {
        // Only raises a flag; the show step acts on it at its next frame.
        this.play_end_ = true;
    }

    public void end()
    {
        this.StartCoroutine( this.endCoroutine() );
    }

}
