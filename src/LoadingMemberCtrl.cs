/*
 * Drives a loading screen that shows one character card at a time while game resources or tutorial
 * data load in the background. SetData parses the card records from a comma-separated text.
 * SetMember pushes one record into the labels and starts the icon and voice loads. Every wait in
 * the class polls, once per frame, the flags those coroutines set. loading() and play() run the
 * two full sequences: show, load background, show the first member, fade in, track progress, fade
 * out and release assets. The left and right buttons cycle members in between. loading() expects
 * loadData to have finished, since it reads data_list_[0] without loading the text itself.
 */
using System;
using UnityEngine;
using Common.UI;
using System.Collections.Generic;

public class LoadingMemberCtrl : MonoBehaviour
{
    /// <summary>
    /// One character record, filled from 18 consecutive comma-separated fields of the loading data
    /// text.
    /// </summary>
    [System.Serializable]
    public class LoadingData
    {
        /// <summary>
        /// Parsed from the first field, but lookups go by list position, not by this value.
        /// </summary>
        public int          index           = 0;
        public string       name            = string.Empty;
        public string       roman           = string.Empty;
        /// <summary>
        /// Filled from four consecutive fields as r, g, b, a; SetMember keeps r, g, b and replaces
        /// the alpha with its own argument.
        /// </summary>
        public Color        color_line      = Color.black;
        public string       tex_name        = string.Empty;
        public Color        color_name      = Color.black;
        /// <summary>
        /// Name of the sound data set that loadVoice loads and clearData releases; an empty field
        /// skips the voice load, so the card counts as loaded at once.
        /// </summary>
        public string       voice_data_name = string.Empty;
        /// <summary>
        /// Every record parsed by SetData gets exactly three entries here, which voiceCoroutine
        /// cycles through.
        /// </summary>
        public List<string> voice_name      = new List<string>();
        public string       actor           = string.Empty;
        public string       message         = string.Empty;
    };

    [SerializeField]
    GameObject body_ = null;
    [SerializeField]
    UITexture tex_bg_ = null;
    [SerializeField]
    UITexture tex_icon_ = null;
    [SerializeField]
    UISprite sprite_line_ = null;
    [SerializeField]
    UILabel label_name_ = null;
    [SerializeField]
    UILabel label_actor_ = null;
    [SerializeField]
    UILabel label_message_ = null;
    [SerializeField]
    Button button_right_ = null;
    [SerializeField]
    Button button_left_ = null;
    [SerializeField]
    Button button_voice_ = null;
    [SerializeField]
    Button button_cancl_ = null;
    [SerializeField]
    UITexAlphaAnimation tex_anime_icon_ = null;
    [SerializeField]
    UILabelAlphaAnimation label_anime_name_ = null;
    [SerializeField]
    UISpriteAlphaAnimation sprite_anime_line_ = null;
    [SerializeField]
    UILabelAlphaAnimation label_anime_actor_ = null;
    [SerializeField]
    UILabelAlphaAnimation label_anime_message_ = null;

    /// <summary>
    /// Its gauge_rate takes a 0..1 fraction, rewritten every frame while resources or tutorial data
    /// load.
    /// </summary>
    [SerializeField]
    LoadingGauge loading_gauge_ = null;

    /// <summary>
    /// Holds one entry per parsed record, in file order; member_id_ indexes it and the left and
    /// right switches wrap around its Count.
    /// </summary>
    List<LoadingData> data_list_ = new List<LoadingData>();

    /// <summary>
    /// True while a left or right switch runs; push_left and push_right ignore presses until it
    /// drops.
    /// </summary>
    bool is_change_ = false;
    bool is_end_ = false;
    bool is_cancel_ = false;
    bool is_load_ = false;
    bool is_load_bg_ = false;
    bool is_load_tex_ = false;
    bool is_load_voice_ = false;
    /// <summary>
    /// Set from outside through is_stop to end the waiting phase of playCoroutine; playCoroutine
    /// clears it when its fade-in ends, so a value set earlier does not end the run.
    /// </summary>
    bool is_stop_ = false;
    bool is_play_ = false;
    /// <summary>
    /// Index of the card on screen, and also the member whose voice data clearData releases.
    /// </summary>
    int member_id_ = 0;
    /// <summary>
    /// Next voice line to play; it is not reset when the member changes, so it carries on from its
    /// current value.
    /// </summary>
    int voice_id_ = 0;

    //	アクセサー
    //-----------------------------------
    public bool is_end      { get{ return this.is_end_; } }
    public bool is_load     { get{ return this.is_load_; } }
    public bool is_load_bg  { get{ return this.is_load_bg_; } }
    public bool is_load_tex { get{ return this.is_load_tex_; } }
    public bool is_load_voice { get{ return this.is_load_voice_; } }
    public bool is_stop {
        get{ return this.is_stop_; }
        set{ this.is_stop_ = value; }
    }
    public bool is_play     { get{ return this.is_play_; } }
    public GameObject  body              { get{ return this.body_; } }
    public UITexture   tex_bg            { get{ return this.tex_bg_; } }
    public UITexture   tex_icon          { get{ return this.tex_icon_; } }
    public UISprite    sprite_line       { get{ return this.sprite_line_; } }
    public UILabel     label_name        { get{ return this.label_name_; } }
    public UILabel     label_actor       { get{ return this.label_actor_; } }
    public UILabel     label_message     { get{ return this.label_message_; } }
    public Button      button_right      { get{ return this.button_right_; } }
    public Button      button_left       { get{ return this.button_left_; } }
    public Button      button_voice      { get{ return this.button_voice_; } }

    //	ローカル
    //-----------------------------------
    //	データ取得
    private void SetData( string in_text )
    {
        // Records are read as fixed 18-field groups, so the text is a flat list with no line
        // structure. The loop stops at Length-1, so one trailing comma or empty field after the
        // last record is tolerated; any other short or extra field count throws IndexOutOfRange
        // partway through.
        string[] data    = in_text.Split( ',' );
        // Cleared first so that reloading replaces the records instead of appending to them.
        this.data_list_.Clear();

        // Example: two records with a trailing comma split into 37 entries; the loop runs while i
        // < 36, reads two records and ends with i at 36.
        for( int i = 0;i < data.Length-1; )
        {
            LoadingData load_data = new LoadingData();
            load_data.index           = Utility.intParse( data[i++] );
            load_data.name            = data[i++];
            load_data.roman           = data[i++];
            // C# evaluates arguments left to right, so the four floats come from consecutive
            // fields in r, g, b, a order.
            load_data.color_line      = new Color( Utility.floatParse( data[i++] ) , Utility.floatParse( data[i++] ) , Utility.floatParse( data[i++] ) , Utility.floatParse( data[i++] ) );
            load_data.tex_name        = data[i++];
            load_data.voice_data_name = data[i++];
            load_data.voice_name.Add(data[i++]);
            load_data.voice_name.Add(data[i++]);
            load_data.voice_name.Add(data[i++]);
            load_data.color_name      = new Color( Utility.floatParse( data[i++] ) , Utility.floatParse( data[i++] ) , Utility.floatParse( data[i++] ) , Utility.floatParse( data[i++] ) );
            load_data.actor           = data[i++];
            load_data.message         = data[i++];

            this.data_list_.Add( load_data );
        }
    }

    //	外部データを読み込む
    public void LoadAssetsData( AssetsDataLoad.AssetsData in_data )
    {
        // Used as the completion callback in loadDataCoroutine; empty text logs an error and
        // leaves data_list_ as it was.
        if( in_data.text != string.Empty )
        {
            this.SetData( in_data.text );
        }
        else
        {
            Debug.LogError( "LoadingMemberCtrl Not Data!!" );
        }
    }

    //	外部データを更新する
    private System.Collections.IEnumerator loadDataCoroutine()
    {
        // Stays false until every queued request reports is_end, which is what playCoroutine polls
        // through is_load.
        this.is_load_ = false;

        AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
        
        List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData>
        {   
            new AssetsDataLoad.AssetsData
            {
                path             = "data/loading/",
                name             = "loading_data.txt",
                is_platform      = false,
                callback         = this.LoadAssetsData,
                loadcall         = assets_data_load.loadText
            }
        };

        foreach( var data in data_list )
        {
            // loadcall is the loader coroutine named in each entry (loadText here); starting each
            // one lets all requests in the list run at the same time.
            this.StartCoroutine( data.loadcall( data ) );
        }

        // One frame passes before the first is_end check.
        yield return null;

        // Checks every entry each frame and leaves only when all of them report is_end.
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

    //	テクスチャー読み込み
    public void setTex( AssetsDataLoad.AssetsData in_data )
    {
        // A non-texture asset logs an error and leaves the current icon in place.
        if( in_data.assets is Texture )
        {
            // The previous icon is unloaded before the new one is assigned, so repeated member
            // switches do not keep old icon textures loaded.
            if( this.tex_icon_.mainTexture != null )
            {
                Resources.UnloadAsset( this.tex_icon_.mainTexture );
                this.tex_icon_.mainTexture = null;
            }

            Texture texture = in_data.assets as Texture;
            this.tex_icon_.mainTexture = texture;
        }
        else
        {
            Debug.LogError( "LoadingMemberCtrl Not Tex!!" );
        }
    }

    private System.Collections.IEnumerator loadTex( string in_tex_name )
    {
        // Unity runs a started coroutine at once up to its first yield, so this flag is already
        // false when SetMember returns and no caller polling is_load_tex_ can see a stale true.
        this.is_load_tex_ = false;
        AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
        
        List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData>
        {   
            new AssetsDataLoad.AssetsData
            {
                path             = "AssetBundle/Loading/",
                name             = in_tex_name,
                is_platform      = true,
                callback         = this.setTex,
                loadcall         = assets_data_load.loadAsset
            }
        };

        foreach( var data in data_list )
        {
            this.StartCoroutine( data.loadcall( data ) );
        }

        yield return null;
        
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

        this.is_load_tex_ = true;
    }

    //	テクスチャー読み込み
    public void setBG( AssetsDataLoad.AssetsData in_data )
    {
        if( in_data.assets is Texture )
        {
            // Same unload-then-assign order as setTex, applied to the background texture.
            if( this.tex_bg_.mainTexture != null )
            {
                Resources.UnloadAsset( this.tex_bg_.mainTexture );
                this.tex_bg_.mainTexture = null;
            }

            Texture texture = in_data.assets as Texture;
            this.tex_bg_.mainTexture = texture;
        }
        else
        {
            Debug.LogError( "LoadingMemberCtrl Not Tex!!" );
        }
    }

    private System.Collections.IEnumerator loadBG()
    {
        // Same flag handling as loadTex, reported through is_load_bg_.
        this.is_load_bg_ = false;
        AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
        
        List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData>
        {   
            new AssetsDataLoad.AssetsData
            {
                // The background name is fixed, so every run loads the same background.
                path             = "AssetBundle/Loading/",
                name             = "member_bg_0000",
                is_platform      = true,
                callback         = this.setBG,
                loadcall         = assets_data_load.loadAsset
            }
        };

        foreach( var data in data_list )
        {
            this.StartCoroutine( data.loadcall( data ) );
        }

        yield return null;
        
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

        this.is_load_bg_ = true;
    }
    
    //  データ読み込み終了
    public void SoundDataEnd()
    {
        // Passed to SoundDataLoadList as the completion callback; it marks the voice as ready.
        this.is_load_voice_ = true;
    }

    //	ボイス読み込み
    private System.Collections.IEnumerator loadVoice( string in_voice_name )
    {
        // Starts true so that an empty voice_data_name counts as loaded at once; otherwise it
        // stays false until SoundDataEnd is called back.
        this.is_load_voice_ = true;

        if( in_voice_name != string.Empty )
        {
            this.is_load_voice_ = false;
            SoundCtrl sound_ctrl = GameSystem.instance.sound_ctrl;
            sound_ctrl.SoundDataLoadList( "voice/common/" , in_voice_name , this.SoundDataEnd );
        }

        // Ends after one frame without waiting for the sound load, which is tracked only through
        // is_load_voice_.
        yield return null;
    }

    //	メンバーを登録
    public void SetMember( int in_member_id , float in_alpha )
    {
        // Throws ArgumentOutOfRangeException when data_list_ is empty or the id is past its end.
        LoadingData member_param = this.data_list_[in_member_id];

        // Only the line's alpha comes from the caller: 1 for the first member shown, 0 for the
        // member brought in by a left or right switch.
        this.sprite_line_.color     = new Color( member_param.color_line.r , member_param.color_line.g , member_param.color_line.b , in_alpha );
        this.label_name_.text       = member_param.name;
        this.label_actor_.text      = member_param.actor;
        this.label_message_.text    = member_param.message;

        // Both loads start without waiting; callers poll is_load_tex_ and is_load_voice_, which
        // each coroutine sets before its first yield.
        this.StartCoroutine( this.loadTex( member_param.tex_name ) );
        this.StartCoroutine( this.loadVoice( member_param.voice_data_name ) );
    }

    //  データを初期化
    public void clearData( int in_member_id )
    {
        LoadingData member_param = this.data_list_[in_member_id];
        SoundCtrl sound_ctrl = GameSystem.instance.sound_ctrl;
        // Called before member_id_ changes or the screen closes, so the outgoing member's voice
        // set is the one released.
        sound_ctrl.SoundDataClear( member_param.voice_data_name );
    }

    private System.Collections.IEnumerator loadingCoroutine()
    {
        // is_end_ turns true only at the very end, after the gauge has finished its own end.
        this.is_end_        = false;
        this.is_cancel_     = false;

        GameSystem game_system = GameSystem.instance;
        // Sleep stays disabled for the whole sequence and is enabled again just before is_end_ is
        // set.
        game_system.SleepEnable( false );
        
        this.body_.SetActive(true);
        this.button_cancl_.gameObject.SetActive(true);
        this.loading_gauge_.gauge_rate = 0;
        this.loading_gauge_.init();

        yield return null;
        
        this.loading_gauge_.play();

        // The background has to finish before the first member is shown, so the card never appears
        // over an empty background.
        this.StartCoroutine( this.loadBG() );
        
        while( true )
        {
            if( this.is_load_bg_ )
            {
                break;
            }
            yield return null;
        }

        // Each run starts from the first record.
        this.member_id_ = 0;
        this.SetMember( this.member_id_ , 1 );
        
        while( true )
        {
            if( this.is_load_tex_ && this.is_load_voice_ )
            {
                break;
            }
            yield return null;
        }
        
        Fade fade = game_system.fade;
        // The screen fades in only after background, icon and voice are all ready.
        fade.fade_in( 1000 );
        while( true )
        {
            if( fade.is_end )
            {
                break;
            }
            yield return null;
        }

        ResourcesSystem resources_system = game_system.resources_system;
        // Resource loading starts only once the fade-in is complete.
        resources_system.loadAll();

        while( true )
        {
            // The cancel flag is copied every frame, so push_cancel takes effect during this loop;
            // the gauge shows loaded over total, e.g. 30 of 120 gives 0.25.
            resources_system.is_cancel = this.is_cancel_;
            this.loading_gauge_.gauge_rate = (float)resources_system.loading_count / (float)resources_system.loading_max;
            if( resources_system.is_end )
            {
                break;
            }
            yield return null;
        }
        
        // The music fade starts before the screen fades out.
        game_system.sound_ctrl.FadeBGMOut( 10.0f );

        fade.fade_out( Color.black , 1000 );
        while( true )
        {
            if( fade.is_end )
            {
                break;
            }
            yield return null;
        }

        this.clearData( this.member_id_ );
        
        this.body_.SetActive(false);
        // end unloads both textures and runs after the body is hidden and the fade-out has
        // finished.
        this.end();
        this.loading_gauge_.end();

        // Completion is reported only after the gauge reports its own end.
        while( true )
        {
            if( this.loading_gauge_.is_end )
            {
                break;
            }
            yield return null;
        }
        
        game_system.SleepEnable( true );
        this.is_end_    = true;
    }

    private System.Collections.IEnumerator playCoroutine()
    {
        // Same flow as loadingCoroutine, except that it loads the card text itself, has no cancel
        // button, tracks tutorial data and ends when is_stop is set.
        this.is_end_        = false;
        this.is_cancel_     = false;
        this.is_play_       = false;

        GameSystem game_system = GameSystem.instance;
        game_system.SleepEnable( false );
        
        Fade fade = GameSystem.instance.fade;
        Tutorial.TutorialDataCtrl tutorial_data_ctrl = game_system.tutorial_data_ctrl;

        this.loading_gauge_.gauge_rate = 0;
        this.loading_gauge_.init();
        this.loading_gauge_.play();
        tutorial_data_ctrl.init();

        // This mode does not assume the card text is already loaded, so it waits for loadData
        // before using data_list_.
        this.loadData();

        while( true )
        {
            if( this.is_load )
            {
                break;
            }
            yield return null;
        }

        this.body_.SetActive(true);
        this.button_cancl_.gameObject.SetActive(false);

        this.StartCoroutine( this.loadBG() );
        
        while( true )
        {
            if( this.is_load_bg_ )
            {
                break;
            }
            yield return null;
        }

        this.member_id_ = 0;
        this.SetMember( this.member_id_ , 1 );
        
        while( true )
        {
            if( this.is_load_tex_ && this.is_load_voice_ )
            {
                break;
            }
            yield return null;
        }

        fade.fade_in( 1000 );
        while( true )
        {
            if( fade.is_end )
            {
                break;
            }
            yield return null;
        }

        // is_play_ marks the window in which outside code is expected to set is_stop.
        this.is_play_ = true;
        this.is_stop_ = false;

        while( true )
        {
            // A zero maximum gives 0 instead of a division; e.g. 3 of 12 gives 0.25.
            float rate = tutorial_data_ctrl.loading_max != 0 ? (float)tutorial_data_ctrl.loading_count / (float)tutorial_data_ctrl.loading_max : 0;
            this.loading_gauge_.gauge_rate = rate;
            if( this.is_stop_ )
            {
                break;
            }
            yield return null;
        }

        this.is_play_ = false;
        
        fade.fade_out( Color.black , 1000 );
        while( true )
        {
            if( fade.is_end )
            {
                break;
            }
            yield return null;
        }
        
        this.body_.SetActive(false);
        this.end();
        this.loading_gauge_.end();

        while( true )
        {
            if( this.loading_gauge_.is_end )
            {
                break;
            }
            yield return null;
        }

        // Unlike loadingCoroutine, the screen fades back in after teardown, so what lies
        // underneath is visible when is_end turns true.
        fade.fade_in( 1000 );
        while( true )
        {
            if( fade.is_end )
            {
                break;
            }
            yield return null;
        }

        game_system.SleepEnable( true );
        this.is_end_    = true;
    }

    //  次のメンバー
    private System.Collections.IEnumerator rightCoroutine()
    {
        // Set first, so further left or right presses are ignored until the switch finishes.
        this.is_change_ = true;
        
        // All five alpha animations play; the switch waits until every one of them reports isEnd.
        this.tex_anime_icon_.play();
        this.label_anime_name_.play();
        this.sprite_anime_line_.play();
        this.label_anime_actor_.play();
        this.label_anime_message_.play();

        while( true )
        {
            if( this.tex_anime_icon_.isEnd() && this.label_anime_name_.isEnd() && this.sprite_anime_line_.isEnd() && this.label_anime_actor_.isEnd() && this.label_anime_message_.isEnd() )
            {
                break;
            }

            yield return null;
        }
        
        // The outgoing member's voice data is released before the index moves.
        this.clearData( this.member_id_ );
        this.member_id_++;
        // Wraps past the last record: with 5 records, 4 becomes 5 and then 0.
        this.member_id_ = this.member_id_ >= this.data_list_.Count ? 0 : this.member_id_;
        this.SetMember( this.member_id_ , 0 );

        while( true )
        {
            if( this.is_load_tex_ && this.is_load_voice_ )
            {
                break;
            }
            yield return null;
        }

        // The animations are reversed only after the new icon and voice have loaded.
        this.tex_anime_icon_.reverse();
        this.label_anime_name_.reverse();
        this.sprite_anime_line_.reverse();
        this.label_anime_actor_.reverse();
        this.label_anime_message_.reverse();

        yield return null;
        
        // Cleared one frame after the reverse starts; it does not wait for the reverse animations
        // to end.
        this.is_change_ = false;
    }

    //  前のメンバー
    private System.Collections.IEnumerator leftCoroutine()
    {
        // Mirrors rightCoroutine, moving to the previous record instead.
        this.is_change_ = true;
        
        this.tex_anime_icon_.play();
        this.label_anime_name_.play();
        this.sprite_anime_line_.play();
        this.label_anime_actor_.play();
        this.label_anime_message_.play();

        while( true )
        {
            if( this.tex_anime_icon_.isEnd() && this.label_anime_name_.isEnd() && this.sprite_anime_line_.isEnd() && this.label_anime_actor_.isEnd() && this.label_anime_message_.isEnd() )
            {
                break;
            }

            yield return null;
        }
        
        this.clearData( this.member_id_ );
        this.member_id_--;
        // Wraps below zero: with 5 records, 0 becomes -1 and then 4.
        this.member_id_ = this.member_id_ < 0 ? this.data_list_.Count-1 : this.member_id_;
        this.SetMember( this.member_id_ , 0 );
        
        while( true )
        {
            if( this.is_load_tex_ && this.is_load_voice_ )
            {
                break;
            }
            yield return null;
        }

        this.tex_anime_icon_.reverse();
        this.label_anime_name_.reverse();
        this.sprite_anime_line_.reverse();
        this.label_anime_actor_.reverse();
        this.label_anime_message_.reverse();
        
        yield return null;

        this.is_change_ = false;
    }

    private System.Collections.IEnumerator voiceCoroutine()
    {
        // Uses whichever member is current at the moment of the press.
        LoadingData member_param = this.data_list_[this.member_id_];
        SoundCtrl sound_ctrl = GameSystem.instance.sound_ctrl;
        sound_ctrl.PlayVoice( member_param.voice_name[this.voice_id_] , false );
        this.voice_id_++;
        // Wraps at the member's voice count, which is 3 for every parsed record: 2 becomes 3 and
        // then 0.
        this.voice_id_ = this.voice_id_ >= member_param.voice_name.Count ? 0 : this.voice_id_;

        yield return null;
    }

    //  次へボタン
    public void push_right()
    {
        // Ignored while a switch is running.
        if( !this.is_change_ )
        {
            this.StartCoroutine( this.rightCoroutine() );
        }
    }

    //  前へボタン
    public void push_left()
    {
        if( !this.is_change_ )
        {
            this.StartCoroutine( this.leftCoroutine() );
        }
    }

    //  ボイス
    public void push_voice()
    {
        // Not gated by is_change_; each press starts its own coroutine and plays the next line of
        // the current member.
        this.StartCoroutine( this.voiceCoroutine() );
    }

    //  キャンセル
    public void push_cancel()
    {
        // Read only by loadingCoroutine's progress loop, which passes it on to the resources
        // system; playCoroutine never reads it.
        this.is_cancel_ = true;
    }

    //  データ読み込み
    public void loadData()
    {
        // Also started by playCoroutine; loading() expects it to have completed before it runs.
        this.StartCoroutine( this.loadDataCoroutine() );
    }

    public void loading()
    {
        this.StartCoroutine( this.loadingCoroutine() );
    }

    public void play()
    {
        this.StartCoroutine( this.playCoroutine() );
    }
    
    public void end()
    {
        // Each texture is checked for null, so one that was never loaded is skipped; the current
        // member's voice data is released after both.
        if( this.tex_bg_.mainTexture != null )
        {
            Resources.UnloadAsset( this.tex_bg_.mainTexture );
            this.tex_bg_.mainTexture = null;
        }
        if( this.tex_icon_.mainTexture != null )
        {
            Resources.UnloadAsset( this.tex_icon_.mainTexture );
            this.tex_icon_.mainTexture = null;
        }

        this.clearData( this.member_id_ );
    }
}
