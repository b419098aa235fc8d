/*
 * Drives the title screen as a chain of nested states hosted on one controller. On entry each
 * state records itself with PushState, does its work in coroutines started on the controller, and
 * hands off to the next state with SetState<T>. Starting from TitleInitState, the chain asks for
 * the game version, loads sounds, text and tips, shows the title and waits for a touch. It then
 * restores or creates an account, logs in, and loads resource data, text, icons and dictionary
 * masters before TitleEndState switches to the Home scene. Waiting is done by polling flags, such
 * as is_end, is_load or is_dictionary_, that API objects, loaders or popup callbacks set. States
 * reach shared services through the GameSystem.instance singleton, and the icon and dictionary
 * states share the tutorial data controller's counters for progress.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Hosts every title state as a nested class. It also supplies the coroutine host and the
/// title_main_ scene reference that the states read through state_ctrl, and the base context is
/// parameterized with TitleInitState.
/// </summary>
public class TitleStateCtrl : StateContextBase<TitleStateCtrl,TitleStateCtrl.TitleInitState>
{
  /// <summary>
  /// Requests the dictionary from a server API and moves to TitlePreloadState, or to TitlePlayState
  /// when the request reports an error.
  /// </summary>
  public class TitleDictionaryAPIState : StateBase<TitleStateCtrl>
  {

    private TitleStateCtrl state_ctrl_ = null;

    private GameSystem   game_system_ = null;
    public  GameSystem   game_system { get { return game_system_; } }

    private bool is_dictionary_     = false;
    public  bool is_dictionary  { get { return is_dictionary_; } }

    /// <summary>
    /// Created once per state instance, so is_end and is_error are read from the same object the
    /// request was sent on.
    /// </summary>
    private getDictionaryAPI dictionaryAPI_ = new getDictionaryAPI();

    /// <summary>
    /// Caches the singleton and controller before starting the coroutine, because the coroutine and
    /// its helpers use these fields instead of parameters.
    /// </summary>
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      game_system_ = GameSystem.instance;

      state_ctrl_ = state_ctrl;
      state_ctrl_.PushState(this);
      state_ctrl_.StartCoroutine(stateCoroutine());
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl_) {}

    /// <summary>
    /// Clears the ready flag first so that stateCoroutine cannot see a stale true from an earlier
    /// run. It then polls is_end once per frame and sets the flag whether the request succeeded or
    /// failed.
    /// </summary>
    private IEnumerator GetDictionaryCoroutine()
    {
      is_dictionary_ = false;

      dictionaryAPI_.Request();
      while( true )
      {
        if( dictionaryAPI_.is_end ) { break; }
        yield return null;
      }

      is_dictionary_ = true;
      yield return null;
    }

    private void GetDictionary()
    {
      state_ctrl_.StartCoroutine(GetDictionaryCoroutine());
    }

    /// <summary>
    /// is_load and is_next start true here, and only an API error flips is_next. Without an error
    /// the state ends in TitlePreloadState.
    /// </summary>
    private IEnumerator stateCoroutine()
    {
      bool is_next = true;
      bool is_load = true;

      if( is_load == true )
      {
        GetDictionary();
        while( true )
        {
          if( is_dictionary_ ) { break; }
          yield return null;
        }
        
        // The error is checked only after is_dictionary_ is set, which happens after is_end, so
        // is_error holds its final value here.
        if( dictionaryAPI_.is_error )
        {
          is_next = false;
        }
      }
      yield return null;
      
      if( is_next == true ) { state_ctrl_.SetState<TitlePreloadState>();  }
      else                  { state_ctrl_.SetState<TitlePlayState>();     }
    }
  }

  /// <summary>
  /// Loads a local "dictionary" text asset, decodes it, parses the JSON and stores the response in
  /// the dictionary data system, then moves on to TitlePreloadState.
  /// </summary>
  public class TitleDictionaryState : StateBase<TitleStateCtrl>
  {
    private TitleStateCtrl state_ctrl_ = null;

    private GameSystem   game_system_ = null;

    private bool is_dictionary_     = false;
    public  bool is_dictionary  { get { return is_dictionary_; } }

    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      game_system_ = GameSystem.instance;

      state_ctrl_ = state_ctrl;
      state_ctrl_.PushState(this);
      state_ctrl_.StartCoroutine(stateCoroutine());
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl_) {}

    /// <summary>
    /// Runs as the load callback. Decoding is asynchronous and polled, and a frame is yielded
    /// between the steps to spread the work over several frames.
    /// </summary>
    private IEnumerator DictionaryDecodeCoroutine(AssetsDataLoad.AssetsData in_data)
    {
      // The first 7 characters of the loaded text are dropped before decoding. Text shorter than 7
      // characters makes Substring throw.
      string hex_text = in_data.text.Substring(7);

      DictionaryDataSystem dictionary_data_system = game_system_.data_system.dictionary_data_system;

      WebClient.Encryption encryption_ = null;
      encryption_ = new WebClient.Encryption();
      // Decode only starts the work. is_decoding stays true until result_text is ready, which is
      // why the loop below polls it.
      encryption_.Decode(hex_text,WebClient.WebConfig.DUMMY_TYPE,WebClient.WebConfig.DUMMY_MODE,true);
      while( true )
      {
        if( encryption_.is_decoding == false )
        {
          break;//end
        }
        yield return null;
      }

      yield return null;
      
      // Only JsonUtility.FromJson is timed. The elapsed seconds are logged in red through the
      // string extension so the parse cost stands out.
      float time_start = Time.realtimeSinceStartup;
      WebClient.API.ApiResponseStruct res=JsonUtility.FromJson<WebClient.API.ApiResponseStruct>(encryption_.result_text);
      float time_end = Time.realtimeSinceStartup;
      
      string log = string.Empty;
      float time = time_end - time_start;
      log += "++++TitleDictionaryState.DictionaryDecodeCoroutine";
      log += " time:" + time;
      Debug.Log(tm.Extensions.StringExtensions.Red(log));

      yield return null;

      // The parsed response goes to the dictionary system before is_dictionary_ is set, so
      // whatever waits on the flag sees the data already in place.
      dictionary_data_system.SetDictionary(res.response);
      
      yield return null;

      is_dictionary_ = true;
      yield return null;
    }
    /// <summary>
    /// Passed as the loader's callback. It receives the AssetsData that was filled in and starts
    /// decoding on the controller, so the loader does not wait for the decode.
    /// </summary>
    public void SetDictionaryResources(AssetsDataLoad.AssetsData in_data)
    {
      state_ctrl_.StartCoroutine(DictionaryDecodeCoroutine(in_data));
    }

    private IEnumerator GetDictionaryResourcesCoroutine()
    {
      is_dictionary_ = false;

      // is_end starts false and the loader is expected to set it. path and name select the text
      // asset, and is_platform false keeps the path platform-independent.
      AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData{
        path        = "data/"   ,
        name        = "dictionary",
        is_platform = false     ,
        callback    = SetDictionaryResources,
        is_end      = false     ,
      };

      // loadText runs as its own coroutine. Completion is detected only through data.is_end,
      // polled below.
      state_ctrl_.StartCoroutine(game_system_.assets_data_load.loadText(data));
      while( true )
      {
        // is_end marks the end of the load, not of the decode. That is why stateCoroutine waits on
        // is_dictionary_, which only the decode coroutine sets.
        if( data.is_end ) { break; }
        yield return null;
      }

      yield return null;
    }

    private void GetDictionaryResources()
    {
      state_ctrl_.StartCoroutine(GetDictionaryResourcesCoroutine());
    }

    /// <summary>
    /// Measures wall time from starting the load to the end of decoding and storing. Both ends use
    /// Time.realtimeSinceStartup, so scaled or paused game time does not affect the figure.
    /// </summary>
    private IEnumerator stateCoroutine()
    {
      bool is_next = true;
      bool is_load = true;

      if( is_load == true )
      {
        float time_start = Time.realtimeSinceStartup;
        GetDictionaryResources();
        while( true )
        {
          if( is_dictionary_ ) { break; }
          yield return null;
        }
        
        float time_end = Time.realtimeSinceStartup;
        
        string log = string.Empty;
        float time = time_end - time_start;
        log += "++++TitleDictionaryState.DictionaryResources time:" + time;
        Debug.Log(log);
      }
      yield return null;
      
      if( is_next == true ) { state_ctrl_.SetState<TitlePreloadState>();  }
      else                  { state_ctrl_.SetState<TitlePlayState>();     }
    }
  }

  /// <summary>
  /// Loads the three dictionary master files one after another. Each is decoded and passed to the
  /// dictionary data system as a type dictionary, and the state then moves to TitlePreloadState.
  /// </summary>
  public class TitleDictionaryTypeState : StateBase<TitleStateCtrl>
  {
    /// <summary>
    /// One entry per file to load. A null set_dictionary means the decoded text goes to
    /// DictionaryDataSystem.SetDictionaryType.
    /// </summary>
    public class DictionaryParam
    {
      public System.Action<string> set_dictionary = null;
      public string name = string.Empty;
    }

    /// <summary>
    /// Extends AssetsData so that the per-file handler and a per-file "decoded" flag travel with
    /// the load request into the callback.
    /// </summary>
    public class DictionaryData : AssetsDataLoad.AssetsData
    {
      public System.Action<string> set_dictionary = null;
      public bool is_devode = false;
    }

    private TitleStateCtrl state_ctrl_ = null;

    private GameSystem   game_system_ = null;

    private bool is_dictionary_     = false;
    public  bool is_dictionary  { get { return is_dictionary_; } }

    /// <summary>
    /// Shared "last file decoded" flag. It is reset before each file, so it can only cover one load
    /// at a time, and the loop in GetDictionaryCoroutine keeps the loads sequential.
    /// </summary>
    private bool is_devode_     = false;
    public  bool is_devode  { get { return is_devode_; } }

    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      game_system_ = GameSystem.instance;

      state_ctrl_ = state_ctrl;
      state_ctrl_.PushState(this);
      state_ctrl_.StartCoroutine(stateCoroutine());
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl_) {}

    /// <summary>
    /// Strips the same 7-character lead as the other decoder and polls the decode until it
    /// finishes. It then routes the text and sets both the state-wide and the per-file decoded
    /// flags.
    /// </summary>
    private IEnumerator SetDictionaryDecodeCoroutine(DictionaryData in_data)
    {
      string hex_text = in_data.text.Substring(7);

      WebClient.Encryption encryption_ = null;
      encryption_ = new WebClient.Encryption();
      encryption_.Decode(hex_text,WebClient.WebConfig.DUMMY_TYPE,WebClient.WebConfig.DUMMY_MODE,true);
      while( true )
      {
        if( encryption_.is_decoding == false )
        {
          break;//end
        }
        yield return null;
      }

      yield return null;
      
      // A custom handler takes the decoded text whenever one is given; otherwise it falls back to
      // the shared dictionary system. All three shown entries pass null, so each one uses the
      // fallback.
      if( in_data.set_dictionary != null )
      {
        in_data.set_dictionary.Invoke(encryption_.result_text);
      }
      else
      {
        DictionaryDataSystem dictionary_data_system = game_system_.data_system.dictionary_data_system;
        dictionary_data_system.SetDictionaryType(encryption_.result_text);
      }
      yield return null;

      is_devode_ = true;
      in_data.is_devode = true;
    }
    /// <summary>
    /// The loader hands back the object it was given, which is a DictionaryData, so the as-cast
    /// yields that object. Any other AssetsData would arrive as null.
    /// </summary>
    public void SetDictionary(AssetsDataLoad.AssetsData in_data)
    {
      state_ctrl_.StartCoroutine(SetDictionaryDecodeCoroutine(in_data as DictionaryData));
    }

    /// <summary>
    /// For each file, it starts the load, waits for is_end, then waits for is_devode_, and then
    /// counts one unit of progress. For 3 files, additional_loaded_count_ rises by 3 in total,
    /// matching the 3 that TitleIconLoadState adds to the waiting count.
    /// </summary>
    private IEnumerator GetDictionaryCoroutine()
    {
      is_dictionary_ = false;
      
      var tutorial_data_ctrl = game_system_.tutorial_data_ctrl;

      // The order of this list sets the load order: dictionary_001 is fully decoded before
      // dictionary_002 starts.
      var param_list = new System.Collections.Generic.List<DictionaryParam>()
      {
        new DictionaryParam{ name = "dictionary_001", set_dictionary = null },
        new DictionaryParam{ name = "dictionary_002", set_dictionary = null },
        new DictionaryParam{ name = "dictionary_003", set_dictionary = null },
      };
      
      foreach( var param in param_list )
      {
        var data = new DictionaryData{
          path        = "data/master/",
          is_platform = false     ,
          callback    = SetDictionary,
          is_end      = false     ,
          name        = param.name,
          set_dictionary  = param.set_dictionary,
          is_devode   = false,
        };
        // Reset before the load starts, so the wait below cannot be satisfied by the previous
        // file's decode.
        is_devode_ = false;
        // The callback is SetDictionary, which starts the decode only after the loader finishes.
        // Waiting on is_end alone would therefore move on too early.
        state_ctrl_.StartCoroutine(game_system_.assets_data_load.loadText(data));
        yield return null;
        while( true )
        {
          if( data.is_end ) { break; }
          yield return null;
        }

        yield return null;
        
        while( true )
        {
          if( is_devode_ ) { break; }
          yield return null;
        }
        
        yield return null;
        
        // Counted only after the decode finishes, so the tutorial progress reflects data that is
        // in place and not merely downloaded.
        tutorial_data_ctrl.additional_loaded_count_ += 1;
      }

      is_dictionary_ = true;
    }

    private void GetDictionary()
    {
      state_ctrl_.StartCoroutine(GetDictionaryCoroutine());
    }

    /// <summary>
    /// Waits only for the flag set after the last file, so every dictionary is stored before
    /// TitlePreloadState runs.
    /// </summary>
    private IEnumerator stateCoroutine()
    {
      GetDictionary();
      while( true )
      {
        if( is_dictionary_ ) { break; }
        yield return null;
      }

      yield return null;
      
      state_ctrl_.SetState<TitlePreloadState>();
    }
  }

  /// <summary>
  /// Last title state. It frees the title voice data and the menu sounds that TitleLoadState
  /// loaded, then asks the scene controller to open Home.
  /// </summary>
  public class TitleEndState : StateBase<TitleStateCtrl>
  {
    private GameSystem   game_system_ = null;
    
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      game_system_ = GameSystem.instance;
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl){}
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      // The voice name is read from the title controller because TitleLoadState loaded the title
      // voice under that same name, and clearing needs the matching key.
      var voice_name = state_ctrl.title_main.title_scene_ctrl.title_ctrl.voice_name;
      game_system_.sound_ctrl.SoundDataClear(voice_name);
      game_system_.sound_ctrl.SoundDataClear("sound_menu");
      // The false argument is passed to setScene as given. The scene switch is left to the scene
      // controller.
      game_system_.scene_ctrl.setScene("Home",false);

      yield return null;
    }
  }

  /// <summary>
  /// Shows the name-entry popup and, once it closes, goes to TitleUserState, which reads the
  /// entered name for account creation.
  /// </summary>
  public class TitleEnterNameState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(EnterNameCoroutine(state_ctrl));
    }

    private IEnumerator EnterNameCoroutine(TitleStateCtrl state_ctrl)
    {
      // Uses the title_main_ field directly; it is the same object the title_main property
      // returns.
      var title_ctrl = state_ctrl.title_main_.title_scene_ctrl;
      var name_popup = title_ctrl.name_popup as TitleNamePopup;
      name_popup.gameObject.SetActive(true);
      name_popup.Open();
      // Polls is_open each frame. Whatever the popup does when confirmed, the state continues only
      // after the popup reports itself closed.
      while (name_popup.is_open)
      {
        yield return null;
      }
      name_popup.gameObject.SetActive(false);
      state_ctrl.SetState<TitleUserState>();
    }
  }

  /// <summary>
  /// Sends the app version to the game-version API, waits for it to finish, and then goes to
  /// TitleLoadState without checking for an error.
  /// </summary>
  public class TitleGetGameVerState : StateBase<TitleStateCtrl>
  {
    private GameSystem   game_system_ = null;

    private bool is_get_game_ver_  = false;
    public bool is_get_game_ver { get{ return is_get_game_ver_; } }

    private getGameVersionAPI get_game_verAPI_ = new getGameVersionAPI();

    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      game_system_ = GameSystem.instance;

      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl) {}
    
    /// <summary>
    /// Sets app_version before Request so that the request carries the running client's version.
    /// </summary>
    private IEnumerator getGameVerCoroutine()
    {
      is_get_game_ver_ = false;

      get_game_verAPI_.app_version = game_system_.app_version;
      get_game_verAPI_.Request();
      while( true )
      {
        if( get_game_verAPI_.is_end ) { break; }
        yield return null;
      }

      is_get_game_ver_ = true;
      yield return null;
    }


    /// <summary>
    /// The version coroutine is started separately and joined through is_get_game_ver_, which is
    /// set only after is_end.
    /// </summary>
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      state_ctrl.StartCoroutine(getGameVerCoroutine());
      while( true )
      {
        if( is_get_game_ver_ ) { break; }
        yield return null;
      }

      yield return null;

      state_ctrl.SetState<TitleLoadState>();
    }

  }

  /// <summary>
  /// Downloads, loads and deploys icon, banner and member asset bundles in sequence. It reports
  /// progress through the tutorial counters and finishes by moving to TitleDictionaryTypeState.
  /// </summary>
  public class TitleIconLoadState : StateBase<TitleStateCtrl>
  {
    /// <summary>
    /// Progress units credited for each icon bundle, both when adding to the waiting count and when
    /// adding to the loaded count.
    /// </summary>
    int coefficient = 4;
    /// <summary>
    /// Fixed icon bundle names loaded from AssetBundle/Icon/. The array length times coefficient
    /// feeds the progress total.
    /// </summary>
    string[] icon_name_list=new string[]{
      "charactericon"
      ,"weaponicon"
      ,"itemicon"
      ,"enemyicon"
      ,"passiveicon"
      ,"avataricon0001"//prf.
      ,"avataricon0002"//equip weapon.
      ,"avataricon0003"//gift message.
    };

    /// <summary>
    /// Costume icon bundles loaded after the general icons, from the same Icon path.
    /// </summary>
    string[] costume_icon_name_list=new string[]{
      "costumeicon0001",
      "costumeicon0002",
      "costumeicon0003",
      "costumeicon0004",
      "costumeicon0005",
      "costumeicon0006",
      "costumeicon0007",
      "costumeicon0008",
      "costumeicon0009",
      "costumeicon0010",
      "costumeicon0011",
      "costumeicon0012",
      "costumeicon0013",
      "costumeicon0014",
      "costumeicon0015",
      "costumeicon0016",
      "costumeicon0017",
      "costumeicon0018",
      "costumeicon0019",
      "costumeicon0020",
    };

    /// <summary>
    /// Adds the whole expected progress up front so the total is known before any loading starts.
    /// </summary>
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);

      {
        var tuto_data_ctrl = GameSystem.instance.tutorial_data_ctrl;
        // With 8 icon names and a coefficient of 4, this adds 32. The costume line adds 20 × 4 =
        // 80, and the fixed 3 covers the three dictionary files, giving 115 in all.
        tuto_data_ctrl.additional_waitings_to_be_loaded_ += icon_name_list.Length * coefficient;//アセットロード
        tuto_data_ctrl.additional_waitings_to_be_loaded_ += costume_icon_name_list.Length * coefficient;//アセットロード
        tuto_data_ctrl.additional_waitings_to_be_loaded_ += 3;

      }


      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }
    
    /// <summary>
    /// Loads each bundle in turn, waits for its coroutine, and unloads unused assets and runs GC
    /// only when that load deployed something. Banners come next, then the member bundle, whose
    /// coroutine triggers the state change.
    /// </summary>
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      var tuto_data_ctrl = GameSystem.instance.tutorial_data_ctrl;

      foreach( var icon_name in icon_name_list )
      {
        // The lambda captures this local, so the child coroutine can ask for a cleanup pass
        // without knowing about the loop.
        bool gc_enable = false;
        var co = state_ctrl.StartCoroutine(
          this.stateCoroutineIcon(state_ctrl, 
          icon_name,
          ()=>{gc_enable = true;})
        );
        // Yielding the Coroutine object suspends this loop until the child finishes, which keeps
        // the bundle loads strictly sequential.
        yield return co;

        // Set only when a bundle was actually deployed. Bundles already loaded skip the cleanup
        // pass.
        if(gc_enable)
        {
          yield return Resources.UnloadUnusedAssets ();
          System.GC.Collect();
        }

        // Credited after the icon finishes, whether or not it needed loading, so the loaded count
        // still reaches the total when everything is cached.
        tuto_data_ctrl.additional_loaded_count_ += coefficient;
      }
      foreach( var icon_name in costume_icon_name_list )
      {
        bool gc_enable = false;
        var co = state_ctrl.StartCoroutine(
          this.stateCoroutineIcon(state_ctrl, 
          icon_name,
          ()=>{gc_enable = true;})
        );
        yield return co;

        if(gc_enable)
        {
          yield return Resources.UnloadUnusedAssets ();
          System.GC.Collect();
        }

        tuto_data_ctrl.additional_loaded_count_ += coefficient;
      }

      {
        // The banner bundles add nothing to the progress counters, in line with the total computed
        // in OnEnter.
        bool gc_enable = false;
        var co = state_ctrl.StartCoroutine(
          this.stateBannerCoroutine(state_ctrl,
          ()=>{gc_enable = true;})
        );
        yield return co;

        if(gc_enable)
        {
          yield return Resources.UnloadUnusedAssets ();
          System.GC.Collect();
        }
      }

      {
        // The member coroutine calls nextState itself when it finishes. The cleanup below
        // therefore runs after SetState<TitleDictionaryTypeState> has been called.
        bool gc_enable = false;
        var co = state_ctrl.StartCoroutine(
          this.stateMemberCoroutine(state_ctrl,
          ()=>{gc_enable = true;})
        );
        yield return co;

        if(gc_enable)
        {
          yield return Resources.UnloadUnusedAssets ();
          System.GC.Collect();
        }
      }
    }

    /// <summary>
    /// Takes a single icon bundle through four phases: download, wait, load from file, and wait
    /// until is_assets. The loaded assets are then deployed as textures under the deployed-assets
    /// path in a folder named after the bundle.
    /// </summary>
    private IEnumerator stateCoroutineIcon(TitleStateCtrl state_ctrl, string icon_name, System.Action gc_enable)
    {
      var assets_data_load = GameSystem.instance.assets_data_load;


      var data_list = new System.Collections.Generic.List<AssetsDataLoad.AssetsData>();
      {
        var data = new AssetsDataLoad.AssetsData{
          path        = "AssetBundle/Icon/" ,
          name        = icon_name ,
          is_platform = true      ,
        };
        // Bundles the loader already reports as loaded are skipped, which leaves data_list empty
        // and the whole method a single-frame no-op.
        if( assets_data_load.IsLoadExists(data) == false )
        {
          data_list.Add(data);
        }
      }
      
      // The list holds at most one entry here. The list form matches the banner and member
      // loaders.
      if( data_list.Count > 0 )
      {
        foreach( var data in data_list )
        {
          // All downloads start at once and are joined by the polling loop below.
          state_ctrl.StartCoroutine(assets_data_load.downloadAsset(data));//バンドルファイル ダウンロード
        }
        
        yield return null;
        // Finishes only when every entry has is_end, which covers downloads that failed as well.
        while( true )
        {
          bool is_end = true;
          foreach( var data in data_list )
          {
            if( data.is_end == false ) { is_end = false; }
          }
          if( is_end == true ) { break; /*exit*/ }
          yield return null;
        }
        
        yield return null;

        // Only entries the download marked is_load go on to the file load. The others are skipped
        // here and in the deploy step.
        foreach( var data in data_list )
        {
          if (data.is_load == true)
          {
            state_ctrl.StartCoroutine(assets_data_load.AssetBundleLoadFromFile(data));  //ロード
          }
        }

        yield return null;

        //待ち
        while( true )
        {
          // Waits only on entries being loaded, so an entry that failed to download cannot hold
          // the loop.
          bool is_end = true;
          foreach( var data in data_list )
          {
            if (data.is_load == true && data.is_assets == false) { is_end = false; }
          }
          if( is_end == true ) { break; /*exit*/ }
          yield return null;
        }
        
        yield return null;

        // Deploys each loaded bundle in turn and waits for the deployer's completion callback
        // before handling the next.
        foreach( var data in data_list )
        {
          if (data.is_load == false) continue;

          bool deployed = false;

          // The deployed flag is captured by the callback. The wait loop below holds the coroutine
          // until deployment reports completion.
          var deployer = new TextureDeployer();
          deployer.Deploy(
            data.assets_list,
            UtilityIO.getDeployedAssetsPath() + data.name + "/",
            (dummy_arg)=>{deployed = true;},
            null);
          // Requested before the wait, so the parent runs its cleanup after this coroutine
          // returns.
          gc_enable();
          while(deployed == false)
          {
            yield return null;
          }
        }
      }
      yield return null;
    }
    
    
    /// <summary>
    /// Runs the same download, load and deploy sequence as the icon loader for the two banner
    /// bundles under AssetBundle/Banner/.
    /// </summary>
    private IEnumerator stateBannerCoroutine(TitleStateCtrl state_ctrl, System.Action gc_enable)
    {
      var assets_data_load = GameSystem.instance.assets_data_load;

      // This local array hides the class field of the same name inside this method.
      string[] icon_name_list = 
      {
        "missiontop",
        "mainmission",
      };

      var data_list = new System.Collections.Generic.List<AssetsDataLoad.AssetsData>();
      foreach( var icon_name in icon_name_list )
      {
        var data = new AssetsDataLoad.AssetsData{
          path        = "AssetBundle/Banner/" ,
          name        = icon_name ,
          is_platform = true      ,
        };
        if( assets_data_load.IsLoadExists(data) == false )
        {
          data_list.Add(data);
        }
      }
      
      if( data_list.Count > 0 )
      {
        foreach( var data in data_list )
        {
          state_ctrl.StartCoroutine(assets_data_load.downloadAsset(data));//バンドルファイル ダウンロード
        }
        
        yield return null;
        while( true )
        {
          bool is_end = true;
          foreach( var data in data_list )
          {
            if( data.is_end == false ) { is_end = false; }
          }
          if( is_end == true ) { break; /*exit*/ }
          yield return null;
        }
        
        yield return null;

        foreach( var data in data_list )
        {
          if (data.is_load == true)
          {
            state_ctrl.StartCoroutine(assets_data_load.AssetBundleLoadFromFile(data));  //ロード
          }
        }

        yield return null;

        //待ち
        while( true )
        {
          bool is_end = true;
          foreach( var data in data_list )
          {
            if (data.is_load == true && data.is_assets == false) { is_end = false; }
          }
          if( is_end == true ) { break; /*exit*/ }
          yield return null;
        }
        
        yield return null;

        foreach( var data in data_list )
        {
          if (data.is_load == false) continue;

          bool deployed = false;
          
          // The cleanup request is made once per deployed bundle. Repeated calls only set the same
          // captured flag to true.
          gc_enable();

          var deployer = new TextureDeployer();
          deployer.Deploy(
            data.assets_list,
            UtilityIO.getDeployedAssetsPath() + data.name + "/",
            (dummy_arg)=>{deployed = true;},
            null);
          while(deployed == false)
          {
            yield return null;
          }
        }
      }
      yield return null;
    }


    /// <summary>
    /// Runs the same sequence for the single member bundle and then moves the state machine on.
    /// </summary>
    private IEnumerator stateMemberCoroutine(TitleStateCtrl state_ctrl, System.Action gc_enable)
    {
      var assets_data_load = GameSystem.instance.assets_data_load;

      string[] icon_name_list = 
      {
        "member",
      };

      var data_list = new System.Collections.Generic.List<AssetsDataLoad.AssetsData>();
      foreach( var icon_name in icon_name_list )
      {
        var data = new AssetsDataLoad.AssetsData{
          path        = "AssetBundle/Member/" ,
          name        = icon_name ,
          is_platform = true      ,
        };
        if( assets_data_load.IsLoadExists(data) == false )
        {
          data_list.Add(data);
        }
      }
      
      // There is no count check here, but an empty list still passes through: both wait loops see
      // is_end true at once, and nextState is still reached.
      foreach( var data in data_list )
      {
        state_ctrl.StartCoroutine(assets_data_load.downloadAsset(data));//バンドルファイル ダウンロード
      }
        
      yield return null;
      while( true )
      {
        bool is_end = true;
        foreach( var data in data_list )
        {
          if( data.is_end == false ) { is_end = false; }
        }
        if( is_end == true ) { break; /*exit*/ }
        yield return null;
      }
        
      yield return null;

      foreach( var data in data_list )
      {
        if (data.is_load == true)
        {
          state_ctrl.StartCoroutine(assets_data_load.AssetBundleLoadFromFile(data));  //ロード
        }
      }

      yield return null;

      //待ち
      while( true )
      {
        bool is_end = true;
        foreach( var data in data_list )
        {
          if (data.is_load == true && data.is_assets == false) { is_end = false; }
        }
        if( is_end == true ) { break; /*exit*/ }
        yield return null;
      }
        
      yield return null;

      foreach( var data in data_list )
      {
        if (data.is_load == false) continue;

        bool deployed = false;

        gc_enable();

        var deployer = new TextureDeployer();
        deployer.Deploy(
          data.assets_list,
          UtilityIO.getDeployedAssetsPath() + data.name + "/",
          (dummy_arg)=>{deployed = true;},
          null);
        while(deployed == false)
        {
          yield return null;
        }
      }
      yield return null;

      // Called from inside this child coroutine, so the state change happens before the parent's
      // final cleanup runs.
      nextState(state_ctrl);
    }
    
    /// <summary>
    /// Kept as a separate method so that the next state is named in one place.
    /// </summary>
    private void nextState(TitleStateCtrl state_ctrl)
    {
      state_ctrl.SetState<TitleDictionaryTypeState>();
    }
  }

  /// <summary>
  /// Runs account inheritance through the inherit system, waits for it to end, and then goes to
  /// TitleNewPlayState whatever the outcome.
  /// </summary>
  public class TitleInheritState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl){}
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      var game_system = GameSystem.instance;
      var inherit_system = game_system.inherit_system;
      // inherit() only starts the work. is_end is polled because the result arrives over later
      // frames.
      inherit_system.inherit();
      while( true )
      {
        if( inherit_system.is_end ) break;
        yield return null;
      }
      yield return null;

      state_ctrl.SetState<TitleNewPlayState>();
    }
  }
 
  /// <summary>
  /// Flags four server requests on GameSystem and moves to TitleGetGameVerState.
  /// </summary>
  public class TitleInitState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl){}

    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      // Yields one frame first so the request flags and the transition happen after the entry
      // frame.
      yield return null;
      
      var game_system = GameSystem.instance;

      // These four requests are flagged before loading starts. The game version is asked for
      // first, then loading follows; TitleEndState later opens the Home scene.
      game_system.request_check_intimacy    = true;
      game_system.request_get_all_inventory = true;
      game_system.request_get_package_list  = true;
      game_system.request_get_user_data     = true;
      state_ctrl.SetState<TitleGetGameVerState>();
    }
  }
  

  /// <summary>
  /// Loads the sound data, battle backup parameters, text and tips, waits for each, and then shows
  /// the title through TitleStartState.
  /// </summary>
  public class TitleLoadState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl){}
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      var game_system = GameSystem.instance;

      var sound_ctrl = game_system.sound_ctrl;
      // The sound controller object is activated before any loads are issued through it.
      sound_ctrl.gameObject.SetActive(true);
      sound_ctrl.SoundVoiceParamLoad("voice_param");
      sound_ctrl.SoundDataLoadList("se/", "sound_system");
      sound_ctrl.SoundDataLoadList("se/", "sound_menu");
      sound_ctrl.SoundDataLoadList("voice/system/", "vo_system_0005");
      // init() is called before voice_name is read, because the title voice to load is taken from
      // the title controller, and TitleEndState clears the same name.
      state_ctrl.title_main.title_scene_ctrl.title_ctrl.init();
      var voice_name = state_ctrl.title_main.title_scene_ctrl.title_ctrl.voice_name;
      sound_ctrl.SoundDataLoadList("voice/title/", voice_name);
      yield return null;

      {
        // The three loads below are all started before any wait, so they can run in parallel. The
        // waits that follow then check each one in turn.
        var battle_backup_system = game_system.backup_system.battle_backup_system_;
        battle_backup_system.LoadParam();
      }
      {
        var text_manager = game_system.text_manager;
        text_manager.load();
      }
      {
        var tips_data = game_system.tips_data;
        tips_data.load("tips_data");
      }


      {
        // The waits run in a fixed order, but since all three loads were started together, the
        // total time is roughly that of the slowest load.
        var battle_backup_system = game_system.backup_system.battle_backup_system_;
        while( true )
        {
          if( battle_backup_system.is_end ) break;
          yield return null;
        }
      }

      yield return null;

      {
        var text_manager = game_system.text_manager;
        while(text_manager.is_load == false)
        {
          yield return null;
        }
      }

      yield return null;

      {
        var tips_data = game_system.tips_data;
        while( true )
        {
          if( tips_data.is_load ) break;
          yield return null;
        }
      }

      state_ctrl.SetState<TitleStartState>();
    }
  }


  /// <summary>
  /// Plays the promotion movie full screen, where input cancels it, and then returns to
  /// TitlePlayState.
  /// </summary>
  public class TitleMovieState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl){}
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      var assets_data_load = GameSystem.instance.assets_data_load;
      // The movie path is built from the resource root that getResourcePath(false) returns, with a
      // fixed file name appended.
      string movie_url = assets_data_load.getResourcePath(false) + "movie/seven_PV.mp4";
      Handheld.PlayFullScreenMovie(movie_url, Color.black, FullScreenMovieControlMode.CancelOnInput);
      yield return null;

      state_ctrl.SetState<TitlePlayState>();
    }
  }

  /// <summary>
  /// Asks a player with no account whether to start a new game or inherit an existing account, then
  /// routes to name entry, inheritance or back to the title.
  /// </summary>
  public class TitleNewPlayState : StateBase<TitleStateCtrl>
  {
    /// <summary>
    /// Written by the popup callbacks and read by stateCoroutine. OpenPopup resets all three so
    /// that a reopened popup does not reuse old answers.
    /// </summary>
    private bool is_pop_up_      = false;
    private bool is_inherit_     = false;
    private bool is_pop_up_back_ = false; 
    

    private GameSystem   game_system_ = null;

    private PopupSystem popup_system_ = null;


    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl)
    {
    }

    /// <summary>
    /// Blocks until the popup's closing animation ends, then picks the branch from the flags the
    /// button callbacks set.
    /// </summary>
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      game_system_ = GameSystem.instance;

      popup_system_ = game_system_.popup_system;
      OpenPopup();
      //wait.
      while( true )
      {
        // ClosePopup clears is_pop_up_ only after the end animation, so the button flags are
        // already final when the loop exits.
        if( is_pop_up_ == false )
        {
          break;
        }
        yield return null;
      }


      // Back is checked first: the back key fires the no callback with is_back_key set, and that
      // must not be read as a request to inherit.
      if( is_pop_up_back_ == true)//popup back
      {
        state_ctrl.SetState<TitlePlayState>();
      }
      else if( is_inherit_ == true )//継承する
      {
        var inherit_system = game_system_.inherit_system;
        inherit_system.inherit();
        while( true )
        {
          if( inherit_system.is_end ) break;
          yield return null;
        }

        // When inheritance succeeds, saved parameters are reloaded before login so that
        // TitleUserState sees the inherited auth_id. A failed attempt returns to the title.
        if( inherit_system.is_inherit )
        {
          // LoadParam must run before the move to TitleUserState, which branches on whether
          // user_param.auth_id is empty.
          game_system_.data_system.LoadParam();
          state_ctrl.SetState<TitleUserState>();
        }
        else
        {
          state_ctrl.SetState<TitlePlayState>();
        }
      }
      else//継承しない.
      {
        //Nameをつける画面へ
        state_ctrl.SetState<TitlePreCreateUserState>();
      }

      yield return null;
    }
    
    /// <summary>
    /// Sets up a two-button select popup. The yes button carries the "new play" text and maps to
    /// OKPopup, and the no button carries the inherit text and maps to NoPopup.
    /// </summary>
    public void OpenPopup()
    {
      is_pop_up_ = true;
      is_inherit_ = false;
      is_pop_up_back_ = false;
      popup_system_.param_ = new PopupParam(){
        popup_mode_ = PopupMode.Select
        ,header_text_key_ = "common_inherit_confirm"
        ,popup_text_key_ = "common_inherit_message"
        ,yes_button_text_key_ = "common_inherit_new_play"
        ,no_button_text_key_ = "common_inherit_ok"
        ,ok_call_back_ = new WindowCallBack(OKPopup)
        ,no_call_back_ = new WindowCallBack(NoPopup)
        ,end_animation_call_back_ = new WindowCallBack(ClosePopup)
      };
      popup_system_.OpenWindow();
    }

    /// <summary>
    /// The yes button means a new game, so is_inherit_ stays false and stateCoroutine goes to
    /// TitlePreCreateUserState.
    /// </summary>
    public void OKPopup()
    {
      popup_system_.Close();

      is_inherit_ = false;
    }
    
    /// <summary>
    /// The no button means inherit, unless the back key produced the call, in which case the popup
    /// counts as dismissed.
    /// </summary>
    public void NoPopup()
    {
      popup_system_.Close();
      if( popup_system_.is_back_key == false)
      {
        is_inherit_ = true;
      }
      else
      {
        is_pop_up_back_ = true;
      }

    }

    /// <summary>
    /// Called when the closing animation ends. It releases the wait in stateCoroutine.
    /// </summary>
    public void ClosePopup()
    {
      is_pop_up_ = false;
    }

  }

  /// <summary>
  /// Waits for a touch on the title. It then tries to restore a saved auth_id, or asks for policy
  /// agreement when needed, and routes to login or to new-account setup.
  /// </summary>
  public class TitlePlayState : StateBase<TitleStateCtrl>
  {
    /// <summary>
    /// Written by the auth_id popup callbacks. popupCoroutine resets them each time the popup
    /// opens.
    /// </summary>
    private bool is_popup_close_ = false;
    private bool is_popup_ok_    = false;
    private bool is_popup_back_  = false;

    private GameSystem   game_system_ = null;

    private PopupSystem popup_system_ = null;

    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      game_system_ = GameSystem.instance;

      popup_system_ = game_system_.popup_system;

      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(touchWait(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl)
    {
    }

    /// <summary>
    /// Sets up back-key handling and clears is_touch before waiting, so a touch left over from
    /// earlier cannot skip the screen. Once touched, it tears down the back key and starts the
    /// routing coroutine.
    /// </summary>
    private IEnumerator touchWait(TitleStateCtrl state_ctrl)
    {
      var title_scene_ctrl = state_ctrl.title_main.title_scene_ctrl;

      // Paired with BuckKeyEnd below. Back-key handling is active only while the title waits for a
      // touch.
      state_ctrl.title_main.BuckKeyInit();
      title_scene_ctrl.title_ctrl.is_touch = false;
      while( true )
      {

        if( title_scene_ctrl.title_ctrl.is_touch  == true)
        {
          title_scene_ctrl.title_ctrl.is_touch = false;
          break;
        }
        yield return null;
      }
      state_ctrl.title_main.BuckKeyEnd();

      yield return null;

      // Routing runs as a new coroutine, so this method can be restarted later from the same state
      // without nesting.
      state_ctrl.StartCoroutine(this.stateCoroutine(state_ctrl));
    }

    /// <summary>
    /// Has three branches. With no auth_id, it tries to restore one from a file. When a newer
    /// policy needs agreement, it shows the agreement popup. Otherwise it goes straight to
    /// NextState.
    /// </summary>
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      //auth_idの復元.
      if( game_system_.data_system.user_param.auth_id == string.Empty )
      {
        string auth_id = string.Empty;

        // Reading the key file depends on the storage permission check. Without permission,
        // auth_id stays empty and the account is set up as new.
        bool is_storage_permitted = true;

        GooglePlaySystem google_play_system = game_system_.google_play_system;
        is_storage_permitted = google_play_system.IsStoragePermitted();

        if (is_storage_permitted == true)
        {
          //auth_idの復元.
          string file_name = "jp.zaltevik.girlstribe.key.auth";
          string file_path = Seven.GetAuthIdFilePath();
          // Reads the file only if it exists, as UTF-8 text from the directory
          // Seven.GetAuthIdFilePath returns.
          if (UtilityIO.File.IsExists(file_path + file_name) == true)
          {
            auth_id = UtilityIO.File.Read.Text(file_path, file_name, "utf-8");
          }
        }
        else
        {
          Debug.Log("TitlePlayState IsStoragePermitted Not!!");
        }

        Debug.Log("TitlePlayState auth_id found:" + (auth_id != string.Empty));
        // A restored auth_id is applied only after the player confirms in the popup. Declining
        // leaves user_param unchanged.
        if ( auth_id != string.Empty )
        {
          state_ctrl.StartCoroutine(popupCoroutine());
          //wait.
          while( true )
          {
            if( is_popup_close_ == true )
            {
              break;
            }
            yield return null;
          }


          // Only the OK button sets is_popup_ok_. A cancel leaves auth_id empty, so NextState goes
          // to TitleNewPlayState.
          if( is_popup_ok_ == true)
          {
            game_system_.data_system.user_param.auth_id = auth_id;
          }

        }
          // A back-key cancel returns to waiting for a touch instead of moving on. If no file was
          // found, the flag keeps its current value.
          if(!is_popup_back_){
            state_ctrl.StartCoroutine(NextState(state_ctrl));
          }else{
            state_ctrl.StartCoroutine(touchWait(state_ctrl));
          }
      }
      else if (game_system_.data_system.user_param.is_last_policy == true)
      {
        // Policy agreement is asked for here only when an auth_id already exists. New accounts go
        // through TitlePreCreateUserState instead.
        AgreementPopup agreement_popup = state_ctrl.title_main.title_scene_ctrl.agreement_popup;
        agreement_popup.gameObject.SetActive( true );
        agreement_popup.Open();
        
        while( agreement_popup.is_open )
        {
          yield return null;
        }
        // Agreement clears is_last_policy so that the question is not asked again. Refusal shows a
        // notice whose OK button returns to touchWait.
        if (agreement_popup.agreed)
        {
          game_system_.data_system.user_param.is_last_policy = false;
          state_ctrl.StartCoroutine(NextState(state_ctrl));
        }
        else
        {
          ShowPopupOnDisagreed(state_ctrl);
        }
      }
      else
      {
        // With an auth_id and no pending policy, it proceeds straight to routing.
        state_ctrl.StartCoroutine(NextState(state_ctrl));
      }
    }
    /// <summary>
    /// With an auth_id, it plays the title's leave animation, waits for is_left, hides the title
    /// and goes to login. Without one, it asks about inheritance.
    /// </summary>
    private IEnumerator NextState(TitleStateCtrl state_ctrl)
    {
      if( game_system_.data_system.user_param.auth_id != string.Empty )
      {
        var title_scene_ctrl = state_ctrl.title_main.title_scene_ctrl;
        // The title object is deactivated only after is_left reports the animation finished, so
        // the animation is not cut off.
        title_scene_ctrl.title_ctrl.playLeave();
        while(true)
        {
          if( title_scene_ctrl.title_ctrl.is_left == true) break;
          yield return null;
        }
        title_scene_ctrl.title_ctrl.gameObject.SetActive(false);

        state_ctrl.SetState<TitleUserState>();
      }
      else
      {//リンクシリアルナンバーで継承するかどうか聞く.
        // With no auth_id, there is no account to log in to yet, so the player is asked whether to
        // inherit one.
        state_ctrl.SetState<TitleNewPlayState>();
      }
    }

    /// <summary>
    /// Opens the confirmation for using the restored auth_id. Texts come from the text manager,
    /// with fixed English fallbacks when a key is missing.
    /// </summary>
    private IEnumerator popupCoroutine()
    {
      is_popup_close_ = false;
      is_popup_ok_    = false;
      is_popup_back_  = false;
      // Error is set first and then replaced by Select below, so the Select mode is the one in
      // effect when the popup opens.
      var param = new PopupParam(){
        popup_mode_ = PopupMode.Error
      };

      var auth_id_inherit_title = game_system_.text_manager.GetTextData("common_auth_id_inherit_title");
      var auth_id_inherit_message = game_system_.text_manager.GetTextData("common_auth_id_inherit_message");

      // GetTextData returning null means the text has no entry, so the fixed string is shown
      // instead.
      param.header_fixed_text_ = (auth_id_inherit_title==null)? "auth_id inherit" : auth_id_inherit_title.text;
      param.popup_fixed_text_ = (auth_id_inherit_message==null)? "auth_id inherit entry" : auth_id_inherit_message.text;

      //ポップアップシステムを使用している.
      param.popup_mode_ = PopupMode.Select;

      // The callbacks set the flags that stateCoroutine reads. ClosePopup runs at the end of the
      // animation and releases the wait.
      param.ok_call_back_ = new WindowCallBack(OKPopup);
      param.no_call_back_ = new WindowCallBack(CancelPopup);
      param.end_animation_call_back_ = new WindowCallBack(ClosePopup);

      popup_system_.param_ = param;
      popup_system_.OpenWindow();

      yield return null;
    }

    public void OKPopup()
    {
      Debug.Log(this.GetType().ToString()+".OKPopup()");

      popup_system_.Close();

      is_popup_ok_ = true;
    }
    
    /// <summary>
    /// Marks the popup as dismissed only when the back key caused the call. A button cancel leaves
    /// is_popup_back_ false and continues.
    /// </summary>
    public void CancelPopup()
    {
      Debug.Log(this.GetType().ToString()+".CancelPopup()");

      popup_system_.Close();

      is_popup_back_ = popup_system_.is_back_key;
    }

    public void ClosePopup()
    {
      Debug.Log(this.GetType().ToString()+".ClosePopup()");

      is_popup_close_ = true;
    }
    
    /// <summary>
    /// Informs the player that agreement is required. Its OK button closes the popup and, once
    /// closing completes, restarts the touch wait.
    /// </summary>
    private void ShowPopupOnDisagreed(TitleStateCtrl state_ctrl)
    {
      var popup_system = GameSystem.instance.popup_system;
      popup_system.param_ = new PopupParam{
        header_text_key_     = "agreement_title",
        popup_text_key_      = "agreement_when_disagreed",
        ok_call_back_        = delegate{
          popup_system.Close(()=>{state_ctrl.StartCoroutine(this.touchWait(state_ctrl));});
        },
        popup_mode_          = PopupMode.Normal
      };
      popup_system.OpenWindow();

    }
  }

  /// <summary>
  /// Shows the policy agreement to a new player. Agreement leads to name entry, and refusal leads
  /// back to the title.
  /// </summary>
  public class TitlePreCreateUserState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      // Fading is re-enabled on entry. The refusal path sets it back to true before returning to
      // TitlePlayState.
      state_ctrl.title_main.title_scene_ctrl.title_ctrl.dont_fade = false;
      this.ShowAgreementPopup(state_ctrl);
    }

    private void ShowAgreementPopup(TitleStateCtrl state_ctrl)
    {
      AgreementPopup agreement_popup = state_ctrl.title_main.title_scene_ctrl.agreement_popup;
      agreement_popup.gameObject.SetActive(true);
      agreement_popup.Open();
      state_ctrl.StartCoroutine(WaitAgreement(state_ctrl));
    }

    /// <summary>
    /// Polls until the agreement popup closes, then reads the agreed flag it left.
    /// </summary>
    private IEnumerator WaitAgreement(TitleStateCtrl state_ctrl)
    {
      AgreementPopup agreement_popup = state_ctrl.title_main.title_scene_ctrl.agreement_popup;

      while (agreement_popup.is_open)
      {
        yield return null;
      }
      if (agreement_popup.agreed)
      {
        GameSystem.instance.data_system.user_param.is_last_policy = false;
        state_ctrl.SetState<TitleEnterNameState>();
      }
      else
      {
        this.ShowPopupOnDisagreed(state_ctrl);
      }
    }

    /// <summary>
    /// Same notice as in TitlePlayState, but here OK sets dont_fade and returns to TitlePlayState
    /// instead of restarting a touch wait.
    /// </summary>
    private void ShowPopupOnDisagreed(TitleStateCtrl state_ctrl)
    {
      var popup_system = GameSystem.instance.popup_system;
      popup_system.param_ = new PopupParam{
        header_text_key_     = "agreement_title",
        popup_text_key_      = "agreement_when_disagreed",
        ok_call_back_        = delegate{
          popup_system.Close(()=>{                   
            // Set inside the close callback so that it takes effect right before TitlePlayState is
            // entered.
            state_ctrl.title_main.title_scene_ctrl.title_ctrl.dont_fade = true;
            state_ctrl.SetState<TitlePlayState>();});
        },
        popup_mode_          = PopupMode.Normal
      };
      popup_system.OpenWindow();
    }
  }

  /// <summary>
  /// Loads the tutorial assets when the tutorial system requires a preload, then goes to
  /// TitleEndState.
  /// </summary>
  public class TitlePreloadState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl){}
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      GameSystem game_system = GameSystem.instance;

      bool is_next               = true;
      // Read from the tutorial system when the state runs. When it is false, the state only waits
      // two frames before ending.
      bool is_tutorial_load      = GameSystem.instance.tutorial_system.tutorial_preload_required;

      if( is_tutorial_load == true)
      {
        var tutorial_data_ctrl = game_system.tutorial_data_ctrl;

        tutorial_data_ctrl.loadAssets();
        while( true )
        {
          if( tutorial_data_ctrl.is_load_assets == true )
          {
            break;
          }
          yield return null;
        }

        yield return null;
      }
      yield return null;

      if( is_next == true ) { state_ctrl.SetState<TitleEndState>();  }
      else                  { state_ctrl.SetState<TitlePlayState>(); }

    }
  }

  /// <summary>
  /// Shows the publisher display until it reports is_end, hides it, and returns to TitlePlayState.
  /// </summary>
  public class TitlePublisherState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl){}
    
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      TitleSceneCtrl title_scene_ctrl = state_ctrl.title_main.title_scene_ctrl;
      title_scene_ctrl.publisher_ctrl.gameObject.SetActive(true);

      title_scene_ctrl.publisher_ctrl.play();
      while( true )
      {
        if( title_scene_ctrl.publisher_ctrl.is_end ) break;
        yield return null;
      }
      
      title_scene_ctrl.publisher_ctrl.gameObject.SetActive(false);
      state_ctrl.SetState<TitlePlayState>();
    }
  }
  
  /// <summary>
  /// Loads resource data through the data system and then goes to TitleTextLoadState.
  /// </summary>
  public class TitleResourcesDataState : StateBase<TitleStateCtrl>
  {
    private GameSystem   game_system_ = null;

    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      game_system_ = GameSystem.instance;
      
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl){}
    
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      // Waits one frame before starting the load, so the load begins after the entry frame.
      yield return null;
      
      var resources_data_system = game_system_.data_system.resources_data_system;
      resources_data_system.load();
      while( true )
      {
        if( resources_data_system.is_load ) { break; }
        yield return null;
      }

      state_ctrl.SetState<TitleTextLoadState>();
    }
  }
  
  /// <summary>
  /// Stops the loading display, enables all buttons, plays the title intro until is_end, and then
  /// goes to TitlePlayState for the touch wait.
  /// </summary>
  public class TitleStartState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }
  
    public override void OnUpdate(TitleStateCtrl state_ctrl){}

    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      TitleSceneCtrl title_scene_ctrl = state_ctrl.title_main.title_scene_ctrl;

      // The loading display is stopped and input is re-enabled before the title plays, so the
      // title's touch can register.
      GameSystem.instance.now_loading.stop();
      GameSystem.instance.button_system.state = ButtonState.All;

      title_scene_ctrl.title_ctrl.gameObject.SetActive(true);
      title_scene_ctrl.title_ctrl.play();
      while( true )
      {
        if( title_scene_ctrl.title_ctrl.is_end ) break;
        yield return null;
      }
      yield return null;

      state_ctrl.SetState<TitlePlayState>();
    }
  }

  /// <summary>
  /// Loads text through the text manager, waits for is_load, and goes to TitleIconLoadState.
  /// </summary>
  public class TitleTextLoadState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }
  
    public override void OnUpdate(TitleStateCtrl state_ctrl){}
    
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      var text_manager = GameSystem.instance.text_manager;
      text_manager.load();
      while(text_manager.is_load == false)
      {
        yield return null;
      }

      yield return null;

      state_ctrl.SetState<TitleIconLoadState>();
    }
  }

  /// <summary>
  /// Creates an account when none exists, otherwise logs in. It then shows a loading display and
  /// goes to TitleResourcesDataState, or routes back to name entry or to the title on failure.
  /// </summary>
  public class TitleUserState : StateBase<TitleStateCtrl>
  {
    /// <summary>
    /// Path and name pair checked against the version data in IsLoading.
    /// </summary>
    public class LoadingData
    {
      public string path;
      public string name;
    }
    private GameSystem game_system_;
    /// <summary>
    /// Set by userCoroutine when creation finishes, and cleared again when the login after creation
    /// fails. The failure branch uses it to choose between name entry and the title.
    /// </summary>
    private bool is_createUser_ = false;
    private bool is_login_ = false;

    createUserAPI userAPI_ = new createUserAPI();
    loginAPI loginAPI_ = new loginAPI();

    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      game_system_= GameSystem.instance;

      // Stores the real time at which user handling begins on GameSystem, where other code can
      // read it.
      game_system_.time_start_  = Time.realtimeSinceStartup;

      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    /// <summary>
    /// With no auth_id, it creates a user and then logs in with a fresh loginAPI. With an auth_id,
    /// it logs in with loginAPI_. is_next carries the combined success into the branch below.
    /// </summary>
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      bool is_next = true;

      // An empty auth_id means there is no account yet, which is the case after
      // TitlePreCreateUserState and TitleEnterNameState.
      if( "" == game_system_.data_system.user_param.auth_id )
      {
        this.createUser(state_ctrl);
        while( true )
        {
          if( is_createUser_ ) break;
          yield return null;
        }
        if( userAPI_.is_error )
        {
          is_next = false;
        }
        else
        {
          // The login uses whatever auth_id user_param holds once creation has finished.
          loginAPI login_api = new loginAPI();
          login_api.auth_id = game_system_.data_system.user_param.auth_id;
          login_api.app_version = game_system_.app_version;
          login_api.Request();
          while( login_api.is_end == false )
          {
            yield return null;
          }
          // For example, if creation succeeds but this login fails, is_createUser_ is cleared and
          // the failure branch goes to TitlePlayState instead of name entry.
          if( login_api.is_error )//ユーザー作成失敗終了
          {
            is_next = false;
            is_createUser_ = false;
          }
        }
      }
      else
      {
        this.login(state_ctrl);
        while( true )
        {
          if( is_login_ ) break;
          yield return null;
        }
        if( loginAPI_.is_error )
        {
          is_next = false;
        }
      }

      var data_system = game_system_.data_system;
      // Sends friend_id to the plugin whatever the outcome, before is_next is checked.
      AlmevanPlugin.Instance.sendUserInfo(data_system.user_param.friend_id);
      yield return null;

      // Success path. It registers the friend_id as the user id for crash reporting, plays the
      // leave animation for new accounts, chooses a loading display and continues loading.
      if( is_next == true )
      {
        SmartBeat.SmartBeat.setUserId(GameSystem.instance.data_system.user_param.friend_id.ToString());
        
        //ユーザー作成.
        if(is_createUser_)
        {
          // Only a newly created account plays the leave animation here. For existing accounts,
          // TitlePlayState.NextState already played it.
          var title_scene_ctrl = state_ctrl.title_main.title_scene_ctrl;
          title_scene_ctrl.title_ctrl.playLeave();
          while(true)
          {
            if( title_scene_ctrl.title_ctrl.is_left == true) break;
            yield return null;
          }
        }
        // Without a tutorial preload, IsLoading chooses the display. With a preload, the member
        // display is always used and the preload list is read to size the progress.
        bool is_tutorial_load = GameSystem.instance.tutorial_system.tutorial_preload_required;
        if( is_tutorial_load == false )
        {
          bool is_loading = false;
          // Any listed file that still needs loading selects the member loading display; otherwise
          // the tips display is used.
          is_loading = this.IsLoading();
          if( is_loading )
          {
            var loading_member_ctrl = GameSystem.instance.loading_member_ctrl;

            loading_member_ctrl.play();
            while(true)
            {
              if( loading_member_ctrl.is_play == true ) break;
              yield return null;
            }
          }
          else
          {
            var loading_tips_ctrl = GameSystem.instance.loading_tips_ctrl;

            // Arguments are passed as given. The loop waits until the tips display reports
            // is_play.
            loading_tips_ctrl.play(Color.black, 1000, true);
            while(true)
            {
              if( loading_tips_ctrl.is_play == true ) break;
              yield return null;
            }
          }
        }
        else
        {
          // The member display starts before the count is computed, so the player already sees
          // loading while the preload list is read.
          var loading_member_ctrl = GameSystem.instance.loading_member_ctrl;

          loading_member_ctrl.play();
          while(true)
          {
            if( loading_member_ctrl.is_play == true ) break;
            yield return null;
          }
          
          // Runs on Owner from the base class. Yielding the Coroutine waits until the tutorial
          // preload list has loaded.
          var calc_preload_count = Owner.StartCoroutine(this.CalculateTotalAssetsCount());
          yield return calc_preload_count;

          yield return null;
        }
        state_ctrl.SetState<TitleResourcesDataState>();
        
      }
      else
      {
        // A failed creation goes back to name entry so that the player can try another name. Every
        // other failure returns to the title.
        if( is_createUser_ )
        {
          this.onUserCreationFailed(state_ctrl, userAPI_.error_info);
        }
        else
        {
          state_ctrl.SetState<TitlePlayState>();
        }
      }

    }

    /// <summary>
    /// The name comes from the name popup, where TitleEnterNameState left the entered text.
    /// </summary>
    private void createUser(TitleStateCtrl state_ctrl)
    {
      string user_name = state_ctrl.title_main.title_scene_ctrl.name_popup.entered_name;
      state_ctrl.StartCoroutine( userCoroutine(user_name) );
    }
    
    private void login(TitleStateCtrl state_ctrl)
    {
      state_ctrl.StartCoroutine( loginCoroutine() );
    }
    

    /// <summary>
    /// Turns buttons off during the request and restores the earlier state afterwards, so input is
    /// blocked only while the request is pending. Success is judged later from userAPI_.is_error.
    /// </summary>
    private IEnumerator userCoroutine(string user_name)
    {
      {
        is_createUser_ = false;

        // The state is saved before being changed, so the restore on completion does not assume
        // which state was active.
        ButtonState original_button_state = game_system_.button_system.state;
        game_system_.button_system.state = ButtonState.Off;

        userAPI_.uuid = game_system_.data_system.user_param.uuid;
        userAPI_.Request(user_name);
        while( true )
        {
          if( userAPI_.is_end ) { break; }
          yield return null;
        }

        // Restored only after is_end, whether the request succeeded or failed.
        game_system_.button_system.state = original_button_state;
      }
      is_createUser_ = true;
      yield return null;
    }

    /// <summary>
    /// Logs in with the stored auth_id and app version, and sets is_login_ once the API reports
    /// is_end.
    /// </summary>
    private IEnumerator loginCoroutine()
    {
      var data_system = game_system_.data_system;

      is_login_ = false;
      
      loginAPI_.auth_id = data_system.user_param.auth_id;
      loginAPI_.app_version = game_system_.app_version;
      loginAPI_.Request();
      while( true )
      {
        if( loginAPI_.is_end ) { break; }
        yield return null;
      }

      is_login_ = true;
      yield return null;
    }
    
    /// <summary>
    /// Only moves to TitleEnterNameState. The error info is not read.
    /// </summary>
    private void onUserCreationFailed(TitleStateCtrl state_ctrl, WebClient.API.ErrorClass in_error)
    {
      state_ctrl.SetState<TitleEnterNameState>();
    }

    /// <summary>
    /// Loads the tutorial preload list and waits for is_load, leaving the counts on the tutorial
    /// data controller.
    /// </summary>
    private IEnumerator CalculateTotalAssetsCount()
    {
      var tutorial_data_ctrl = game_system_.tutorial_data_ctrl;
      tutorial_data_ctrl.load("tutorial_preload.txt");
      while( true )
      {
        if( tutorial_data_ctrl.is_load == true)
        {
          break;
        }
        yield return null;
      }
      yield return null;

    }
    
    /// <summary>
    /// 再ダウンロードする必要のあるファイルの一覧に含まれるかを調べる
    /// </summary>
    /// <returns></returns>
    private bool IsLoading()
    {
      // Checks every entry with no early exit and returns true if any entry is not loaded. For
      // example, if only "questmap" is missing, the result is true.
      bool ret = false;

      var load_list = new System.Collections.Generic.List<LoadingData>
      {
        new LoadingData{
          path = "AssetBundle/ResourcesData/",
          name = "weaponavatardata"
        },
        new LoadingData{
          path = "AssetBundle/ResourcesData/",
          name = "characteravatardata"
        },
        new LoadingData{
          path = "AssetBundle/ResourcesData/",
          name = "enemyavatardata"
        },
        new LoadingData{
          path = "AssetBundle/ResourcesData/",
          name = "questmap"
        },
        new LoadingData{
          path = "AssetBundle/ResourcesData/",
          name = "kindparambackground"
        },
        new LoadingData{
          path = "AssetBundle/ResourcesData/",
          name = "kindparamweapon"
        },
        new LoadingData{
          path = "AssetBundle/ResourcesData/",
          name = "kindparamenemy"
        },
        new LoadingData{
          path = "data/master/",
          name = "dictionary_001"
        },
        new LoadingData{
          path = "data/master/",
          name = "dictionary_002"
        },
        new LoadingData{
          path = "data/master/",
          name = "dictionary_003"
        },
      };
      var version_data_ctrl = game_system_.version_data_ctrl;
      
      // Each path and name pair is checked against the version data. A false from isLoad marks
      // that file as needing a load.
      foreach( var load_data in load_list )
      {
        if( version_data_ctrl.isLoad(load_data.path, load_data.name) == false)
        {
          ret = true;
        }
      }

      return ret;
    }
  }

  /// <summary>
  /// Waits one frame and then goes to TitleEndState.
  /// </summary>
  public class TitleWaitState : StateBase<TitleStateCtrl>
  {
    public override void OnEnter(TitleStateCtrl state_ctrl)
    {
      state_ctrl.PushState(this);
      state_ctrl.StartCoroutine(stateCoroutine(state_ctrl));
    }

    public override void OnUpdate(TitleStateCtrl state_ctrl){}
    private IEnumerator stateCoroutine(TitleStateCtrl state_ctrl)
    {
      yield return null;

      state_ctrl.SetState<TitleEndState>();
    }
  }


  /// <summary>
  /// Read-only access to the serialized TitleMain reference that the states use to reach the title
  /// scene controls.
  /// </summary>
  public TitleMain    title_main     { get{return title_main_;     } }
  [SerializeField] private TitleMain    title_main_;
  /// <summary>
  /// Public, so Unity serializes it and it shows the name of the current state on the controller.
  /// </summary>
  public  string      currentState_;

  /// <summary>
  /// Called by each state's OnEnter. It only records the state's type name, with any
  /// "TitleStateCtrl." text removed, in currentState_.
  /// </summary>
  public void PushState(StateBase<TitleStateCtrl> type)
  {
    this.currentState_ = type.GetType().ToString().Replace("TitleStateCtrl.",string.Empty);
  }
}
