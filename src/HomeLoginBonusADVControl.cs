/*
 * Shows the login-bonus character scene by picking one character at random from the home resource
 * manager's use-character list, building its model under login_part_anchor, then preparing the
 * adventure message UI and event controller before playing event 0 and sliding the anchor. The
 * chosen id is stored in log_in_chara_num, so character creation must come before AdvInit, which
 * reads it through GetFileName. AdvInit drives home_event_ctrl through reset, Lua load, make,
 * download, end and load, waiting each frame for each stage's flag. The message helpers only poll
 * or push the message object that AdvInit wires up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ホーム画面のログインボーナスADVコントロール
/// </summary>
public class HomeLoginBonusADVControl : MonoBehaviour {
	[SerializeField]
	private HomeAdvMain adventure_main_;
	[SerializeField]
	private GameObject model_collider_;
	[SerializeField]
	private GameObject login_part_anchor;
    private AdventureCtrl adventure_ctrl = null;       //アドベンチャーのコントローラー.

    /// <summary>
    /// Chosen in LoadAssetBundle and read later by AdvInit via GetFileName; it picks both the Lua
    /// event file and the voice set.
    /// </summary>
    private int log_in_chara_num;

    /// <summary>
    /// Stays null until AdvInit runs; IsMessage returns false in that window.
    /// </summary>
    public AdventureCtrl adventure_ctrl_
    {
        get
        {
            return adventure_ctrl;
        }
    }

    // アセットバンドルのロード
    public IEnumerator LoadAssetBundle() 
	{
        // The order below is required: the character id is picked and its model built first,
        // AdvInit then uses that id, and only after setup is event 0 played and the anchor moved.
        DebugLog("HomeLoginBonusADVControl.LoadAssetBundle");

		//ログインキャラを決める
		log_in_chara_num = GenericUtility.Randomize( GameSystem.instance.home_resources_manager.GetUseCharacterList() )[0];
		
		//キャラを生成
		yield return CreateCharacter( log_in_chara_num );
		
		//アドベンチャーを生成する
		yield return StartCoroutine( AdvInit() );
		
		// ADV開始
		adventure_main_.home_event_ctrl.play(0);
		
		//キャラを指定位置まで移動
		yield return StartCoroutine( StartCharaMove() );
	}
	
	//キャラを指定位置まで移動
	public IEnumerator StartCharaMove()
	{
		// Each call adds another MenuMoveAnimation to the anchor; the coroutine yields a single
		// frame and does not wait for the move to finish.
		MenuMoveAnimation move_anim = login_part_anchor.AddComponent<MenuMoveAnimation>();
		move_anim.SetParam(-2.5f, -1.15f, 0);
		move_anim.SetSpeed(1.2f);
		move_anim.play();
		
		yield return null;
	}

    /// <summary>
    /// 再生するファイル名の取得
    /// </summary>
    protected string GetFileName( int character_id )
    {
		// ログインキャラの音声もロードしておく
		string load_vo_path = "vo_common_" + (character_id%10000000).ToString("D4");
        // Also queues the character's common voice: the id modulo 10000000, padded to four digits,
        // e.g. 1012 gives vo_common_1012.
        GameSystem.instance.sound_ctrl.SoundDataLoadList("voice/common/", load_vo_path, null);

        // Uses only the last two digits, padded to three, e.g. 1012 gives 12 and so
        // loginbonus_event_012.
        string file_name = "loginbonus_event_" + (character_id % 100).ToString("D3");

        return file_name;
    }

    /// <summary>
    /// Non-blocking check that the controller, its message_ctrl and its message_obj all exist; the
    /// log text names WaitStartMessage but this is shared by the checks below.
    /// </summary>
    public bool IsMessage()
    {
        if (adventure_ctrl == null)
        {
            DebugLog("HomeLoginBonusADVControl.WaitStartMessage Not Adventure Ctrl!!");
            return false;
        }
        if (adventure_ctrl.message_ctrl == null)
        {
            DebugLog("HomeLoginBonusADVControl.WaitStartMessage Not Message Ctrl!!");
            return false;
        }
        if (adventure_ctrl.message_ctrl.message_obj == null)
        {
            DebugLog("HomeLoginBonusADVControl.WaitStartMessage Not Message Obj!!");
            return false;
        }

        return true;
    }

	/// <summary>
	/// Returns true once the message object is playing; returns false rather than waiting.
	/// </summary>
	public bool WaitStartMessage()
    {
        DebugLog("HomeLoginBonusADVControl.WaitStartMessage");

        if (!IsMessage())
        {
            DebugLog("HomeLoginBonusADVControl.WaitStartMessage Not Message!!");
            return false;
        }

        if (!adventure_ctrl.message_ctrl.message_obj.is_play)
        {
            DebugLog("HomeLoginBonusADVControl.WaitStartMessage Not Play Message!!");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Has no null checks, so call it only after IsMessage is true.
    /// </summary>
    public void next()
    {
        DebugLog("HomeLoginBonusADVControl.next");

        adventure_ctrl.message_ctrl.message_obj.push();
    }

    /// <summary>
    /// Same checks as WaitStartMessage, but true once the current message has reached its end.
    /// </summary>
    public bool IeEndMessage()
    {
        DebugLog("HomeLoginBonusADVControl.IeEndMessage");

        if (!IsMessage())
        {
            DebugLog("HomeLoginBonusADVControl.WaitStartMessage Not Message!!");
            return false;
        }

        if (!adventure_ctrl.message_ctrl.message_obj.is_message_end)
        {
            DebugLog("HomeLoginBonusADVControl.WaitStartMessage Not Message End!!");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Polls once per frame through three stages (message object exists, it is playing, its message
    /// has ended), then pushes once to advance.
    /// </summary>
    public IEnumerator NectMessage()
    {
        DebugLog("HomeLoginBonusADVControl.NectMessage");

        while (true)
        {
            if (IsMessage())
            {
                break;
            }

            yield return null;
        }

        while (true)
        {
            if (adventure_ctrl.message_ctrl.message_obj.is_play)
            {
                break;
            }

            yield return null;
        }

        while (true)
        {
            if (adventure_ctrl.message_ctrl.message_obj.is_message_end)
            {
                break;
            }

            yield return null;
        }

        adventure_ctrl.message_ctrl.message_obj.push();
    }

    private IEnumerator AdvInit()
	{
		adventure_ctrl = adventure_main_.adv_ctrl;
        adventure_ctrl.message_ctrl.init(0, "UIMain", 1, true);

		// Hides the menu, skip and log buttons and disables the message button's BoxCollider, so
		// that collider no longer takes taps.
		adventure_ctrl.message_ctrl.message_obj.button_obj.state = ButtonState.Normal;
		adventure_ctrl.message_ctrl.menu_button.gameObject.SetActive(false);
		adventure_ctrl.message_ctrl.message_button_skip.gameObject.SetActive(false);
		adventure_ctrl.message_ctrl.message_button_log.gameObject.SetActive(false);

        adventure_ctrl.message_ctrl.message_obj.button_obj.GetComponent<BoxCollider>().enabled = false;

		HomeEventCtrl home_event_ctrl = adventure_main_.home_event_ctrl;
		
		// Each stage is started and then polled every frame until its flag is set; if a flag never
		// turns true, this coroutine waits indefinitely.
		home_event_ctrl.reset();
		
		while ( true ) {
			if ( home_event_ctrl.is_reset ) { break; }
            yield return null;
        }
		
		// ロードするファイル名を制御から取得
		string load_lua_file = GetFileName( log_in_chara_num );
		
		// The name comes from GetFileName, which also starts the voice load for the same
		// character.
		home_event_ctrl.lua_load( load_lua_file );

		//luaロード終了待ち
		while ( true ) {
			if ( home_event_ctrl.is_lua_load ) { break; }
			yield return null;
		}
		
		home_event_ctrl.make();
		
		while ( true ) {
			if ( home_event_ctrl.is_make ) { break; }
			yield return null;
		}
		
		home_event_ctrl.download();
		
		while ( true ) {
			if ( home_event_ctrl.is_download ) { break; }
			yield return null;
		}
		
		home_event_ctrl.end();
		
		while ( true ) {
			if ( home_event_ctrl.is_end ) { break; }
			yield return null;
		}
		
		home_event_ctrl.load();
		
		while ( true ) {
			if ( home_event_ctrl.is_load ) { break; }
			yield return null;
		}
	}
	
	//キャラ生成
	private IEnumerator CreateCharacter( int id, string tag = null )
	{
		GameObject obj = null;
		
		// The clone is parented to the anchor with unit scale, zero local position and a 180° turn
		// about Y.
		obj = Instantiate(model_collider_) as GameObject;
		obj.transform.parent = login_part_anchor.transform;

		obj.name = "model_" + id;
       
        HomeCharacterControl ctrl = obj.GetComponent<HomeCharacterControl>();
        ctrl.character_id = id;
        ctrl.transform.parent = login_part_anchor.transform;
        ctrl.transform.localScale = Vector3.one;
        ctrl.transform.localPosition = Vector3.zero;

		ctrl.transform.localEulerAngles = Vector3.up * 180f;
		
		ctrl.VoiceLoad = true;

		CharacterResourcesManager chara_manager = obj.AddComponent<CharacterResourcesManager>();

		//Bundleロードの指定があったらそのTagで作成
		if( tag != null ) {
			// A null tag falls back to the "Menu" tag.
			chara_manager.SetTagName(tag);
		}else {
			chara_manager.SetTagName("Menu");
		}
		
		ctrl.character_resources_manager_ = chara_manager;

		// Loading runs in its own coroutine and is polled via is_load; everything after this needs
		// the loaded body, animator and motion control.
		StartCoroutine(chara_manager.loadCoroutine( id, CharacterResourcesManager.ControlType.Normal));
		
		while ( !chara_manager.is_load ) { yield return null; }

		chara_manager.CharacterInitialize( CharacterResourcesManager.ControlType.Normal, true, false );
		chara_manager.body_tf.localEulerAngles = new Vector3( 0f, 180f, 0f );
		
		ctrl.motion_ctrl = chara_manager.motion_control as MotionControl;
		ctrl.motion_ctrl.animator = chara_manager.animator;
		
		ctrl.model_ctrl = ctrl.gameObject.AddComponent<ModelControl>();
		ctrl.model_ctrl.motion_ctrl = chara_manager.motion_control as MotionControl;
		ctrl.model_ctrl.resources_manager = chara_manager;

        //影のレイヤを変更して、別のカメラで取る一応発光なし
		Utility.SetLayerAllChildren( chara_manager.ShadowCtrl.transform, LayerMask.NameToLayer("Background"));

        // Collected after loading, so the list includes the loaded model's renderers.
        ctrl.renderes = new List<Renderer>(ctrl.gameObject.GetComponentsInChildren<Renderer>());

		foreach( HomeCharacterCollider col in ctrl.colliders_ ) {
			col.gameObject.layer = LayerMask.NameToLayer("Character");
		}
		
		chara_manager.SetIconLayer("Effect");
		
		// Hands the new model controller to the home scene controller.
		adventure_main_.home_scene_ctrl.model_ctrl_ = ctrl.model_ctrl;
	}

    private void DebugLog( string in_text )
	{
    }

}
