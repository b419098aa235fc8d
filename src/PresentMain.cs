/*
 * Runs the present screen for the selected character. Initialize blocks buttons and shows loading
 * while it sends the intimacy reward request and starts loading the costume, neither of which it
 * waits for. It then runs, one after another, the sound and event-script load, the present list
 * fetch and the character data fetch, before fading in and enabling input. After a present is
 * sent, OpenADVWindow picks an event scene from the response flags. WaitEndAdv then moves the
 * mouth in time with the voice and plays the emotion and intimacy animations, plus the reward
 * effect, return scene and return popup when items came back. Finally it restores the list panel
 * and input.
 */
using UnityEngine;
using System.Collections;
using WebClient.API;
using WebClient.API.character;
using System.Collections.Generic;
using WebClient.Struct;

public class PresentMain : MemberBase<PresentMain>	
{
	[SerializeField]
	PresentListManager presentListManager;
	[SerializeField]
	PresentModelController modelControl;
	[SerializeField]
	HomeAdvMain advMain;
	[SerializeField]
	GameObject Emotions;

	[SerializeField]
	PresentEffectController presentEffectController;
	public PresentSendPopup SendPopup;
	public PresentReturnPopup ReturnPopup;
	public IntimacyViewControll IntimacyView;

	/// <summary>
	/// The reply arrives through SuccessCallBack, which builds the hidden reward list that
	/// OpenRewardList later shows.
	/// </summary>
	public getIntimacyIntimacyRewardAPI api = new getIntimacyIntimacyRewardAPI ();

    [SerializeField]
    GameObject prefab_IntimacyRewardList;
    IntimacyRewardList intimacy_reward_list_;

	// プレゼント一覧　ゲット
	public PresentListManager PresentManager {
		get {
			return presentListManager;
		}
	}
	public HomeAdvMain AdvMain {
		get {
			return advMain;
		}
	}
	public PresentModelController ModelControl{
		get{
			return modelControl;
		}
	}
    public PresentEffectController PresentEffectController {
        get {
            return presentEffectController;
        }
    }
	public List<IntimacyReward> RewardData {
		get;
		private set;
	}

	protected override IEnumerator Initialize () {
		base .Initialize ();

        // Sets up the "Adventure" pool tag before any event content is loaded.
        GameSystem.instance.pool_system.CreateTag("Adventure");

        GameSystem.instance.button_system.state = ButtonState.Off;
        GameSystem.instance.loading.play();
        this.api.call_back_ = this.SuccessCallBack;
        api.Request(GameSystem.instance.data_system.menu_system.SelectedMemberData.master_id.ToString());

		// Not awaited; the model finishes loading in parallel with the coroutines below.
		modelControl.LoadCostume( GameSystem.instance.data_system.menu_system.SelectedProfileData.master_id, (bool success) => {
		});

        // Each step must finish before the next starts, so loading stays on screen until the
        // present list and intimacy view are filled in.
        yield return StartCoroutine(LoadAssetBundle());

        yield return StartCoroutine(RequestPresentList());

        yield return StartCoroutine(RequestProfileData());

        GameSystem.instance.loading.end();

        yield return StartCoroutine(FadeIn());

        ButtonSystem button_system = GameSystem.instance.button_system;
        button_system.state = ButtonState.Normal;
        button_system.back_key.enabled = true;
        // OnBackKey is pushed here and popped in OnPushBack, so the back key only works once the
        // screen is fully ready.
        button_system.back_key.Push(OnBackKey);
    }


    void OnBackKey()
    {
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0003", false);
        OnPushBack();
    }

    /// <summary>
    /// Polls once per frame until either callback has set its value. On failure it only logs, so
    /// the present list keeps its old contents.
    /// </summary>
    IEnumerator RequestPresentList(){
		getPresentResponse success_ = null;
		ErrorClass failure_ = null;
		getPresentAPI api = new getPresentAPI ();
		api.on_succeeded += (res_success) => {
			success_ = res_success;
		};
		api.on_failed += (res_failure) => {
			failure_ = res_failure;
		};
		api.Request (GameSystem.instance.data_system.user_param.session_id);
		while (success_ == null && failure_ == null ) {
			yield return new WaitForEndOfFrame ();
		}
		if (success_ != null) {
			presentListManager.SetPresentList (success_.item_list);
		} else if(failure_ != null) {
			Debug.Log ("RequestPresentList Error : " + (failure_ == null ? "null":failure_.message) );
		} else {
			Debug.Log ("RequestPresentList Error : Unknown");
		}
	}

    IEnumerator LoadAssetBundle()
    {
        // The voice set and event script are named from the character id modulo 10000000. For
        // example, id 10000012 gives 12, so "vo_present_0012" and "present_event_012".
        DictionaryCostume costume_data = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(GameSystem.instance.data_system.menu_system.SelectedProfileData.avatar_id);

        int id = costume_data.character_id_;
        HomeEventCtrl adv_ctrl = AdvMain.home_event_ctrl;

        string voice_name = "vo_present_" + (id % 10000000).ToString("D4");
        GameSystem.instance.sound_ctrl.SoundDataLoadList("voice/present/", voice_name, null);
        // OnPushBack clears these two sets using the same derived names, so both places must build
        // the names the same way.
        GameSystem.instance.sound_ctrl.SoundDataLoadList("se/", "sound_menu", null);

        yield return StartCoroutine(adv_ctrl.lua_downLoadCoroutine("present_event_" + (id % 10000000).ToString("D3")));


    }

    public IEnumerator OpenADVWindow (sendPresentResponse present_result, bool isReturnPresent = false)
    {        
		GameSystem.instance.button_system.state = ButtonState.Popup;
		// Hides the present list during the event. WaitEndAdv sets the alpha back to 1 at the end
		// of the non-return path.
		PresentManager.panel.alpha = 0;

        HomeEventCtrl home_event_ =  Instance.AdvMain.home_event_ctrl;

        DictionaryCostume costume_data = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(GameSystem.instance.data_system.menu_system.SelectedProfileData.avatar_id);

        int id = costume_data.character_id_;

        SoundCtrl ctrl = GameSystem.instance.sound_ctrl;
        // setVoiceLimit is called for its effect, and the result is only used for logging.
        if (ctrl.setVoiceLimit(id.ToString()))
        {

            Debug.Log("set_limit = " + id);
        }

        if (!isReturnPresent)
        {
            // Checks run in priority order: birthday beats a liked item, which beats a repeated
            // present. For example, birthday_count 1 with is_like 1 still plays scene 4.
            if (present_result.birthday_count == 1) //お誕生日の場合
            {
                home_event_.play(4);
            }
            else if (present_result.is_like == 1) //好きなものだった場合
            {
                home_event_.play(1);
            }
            else if (present_result.is_same_present >= 1) //連続で送った場合
            {
                home_event_.play(2);
            }
            else //それ以外
            {
                home_event_.play(0);
            }
        }
        else
        {
            if (present_result.birthday_count == 1) //お誕生日の場合
            {
                home_event_.play(5);
            }
            else
            {
                home_event_.play(3);
            }
        }

        yield return StartCoroutine(WaitEndAdv(present_result, isReturnPresent));
    }

	// ADV終了時に表示するエフェクトコントロール
	IEnumerator WaitEndAdv(sendPresentResponse present_result, bool isReturnPresent = false)
	{
        SoundCtrl sound_ctrl = GameSystem.instance.sound_ctrl;
        if (!isReturnPresent) {
            // 一覧再取得
            // 「Wait」から「End」の間にリクエスト (時間的に無駄が無い。)
            Coroutine req = StartCoroutine (RequestPresentList ());

            yield return new WaitForSeconds (0.6f); // 「Wait」の経過後時間。

            Vector3 pos = this.ModelControl.ModelFaceTrans.position;
            Emotions.transform.position = pos;
            Emotions.SetActive (true);

            Coroutine intimacy_eff = StartCoroutine (IntimacyView.IntimacyAddAnimation (present_result.add_result [0]));

            // Runs every frame until the message window ends. The model helpers only switch when
            // the talk state changes.
            while (!AdvMain.message_ctrl.is_end) {
                if (sound_ctrl.isVoiceVolume ()) {
                    ModelControl.AdvCharacterMouthTalk ();
                } else {
                    ModelControl.AdvCharacterMouthTalkOff ();
                }
                yield return null;
            }
            Instance.ModelControl.AdvCharacterReset ();
            Animator anima = Emotions.GetComponent<Animator> ();
            anima.Play ("End");

            yield return new WaitForSeconds (0.6f);
            Emotions.SetActive (false);
            
			// Only reads add_result[0]. Any items there trigger the effect, the nested return
			// event and the return popup.
			if (present_result.add_result[0].item.Count > 0) {
				GameSystem.instance.button_system.state = ButtonState.Popup;
				presentEffectController.StartEffectPlay ();//動画を再生	

				ModelControl.StartRankUpMotion ();

				while (!presentEffectController.is_end) {
					yield return null;
				}
                ModelControl.EndRankUpMotion();

                yield return new WaitForSeconds(0.2f);

                // Buttons go Off before the nested OpenADVWindow, which sets them to Popup again
                // for the return event.
                GameSystem.instance.button_system.state = ButtonState.Off;
                yield return StartCoroutine (OpenADVWindow (present_result, true));
				ReturnPopup.Open (present_result);
				// Waits for the player to close the popup before the UI is restored below.
				while (ReturnPopup.is_open) {
					yield return null;
				}
			}

			// Waits for both parallel coroutines to finish before the panel and input come back.
			yield return req;
			yield return intimacy_eff;
			
			GameSystem.instance.button_system.state = ButtonState.Normal;                
			PresentManager.panel.alpha = 1;
			PresentManager.uiGrid.enabled = true;
			GameSystem.instance.button_system.back_key.enabled = true;
		} 

        else{
            yield return new WaitForSeconds (0.6f); // 「Wait」の経過後時間。

            // プレゼントが渡された際の処理
            while (!AdvMain.message_ctrl.is_end)
            {
                if (sound_ctrl.isVoiceVolume()) {
                    ModelControl.AdvCharacterMouthTalk ();
                } else {
                    ModelControl.AdvCharacterMouthTalkOff ();
                }
                yield return null;
            }
            Instance.ModelControl.AdvCharacterReset();

            yield return new WaitForSeconds(0.6f);

        }
    }

    /// <summary>
    /// Pops the handler pushed in Initialize and frees the sounds loaded in LoadAssetBundle, then
    /// returns to the scene on the scene stack.
    /// </summary>
    public void OnPushBack()
    {
        ButtonSystem system = GameSystem.instance.button_system;
        system.back_key.Pop();
        system.back_key.enabled = false;

        DictionaryCostume costume_data = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(GameSystem.instance.data_system.menu_system.SelectedProfileData.avatar_id);

        int id = costume_data.character_id_;
        string voice_name = "vo_present_" + (id % 10000000).ToString("D4");
        GameSystem.instance.sound_ctrl.SoundDataClear(voice_name);
        GameSystem.instance.sound_ctrl.SoundDataClear("sound_menu");

        GameSystem.instance.button_system.state = ButtonState.Off;
        NextScene(GameSystem.instance.scene_ctrl.stack_scene.name_);
    }

    public void OnPushOpenList()
    {
        OpenRewardList();

    }

    void SuccessCallBack(getIntimacyRewardInfoResponse response)
    {
        RewardData = response.reward_info;

        CreateRewardList();
    }

    /// <summary>
    /// Relies on CreateRewardList having run after the reward reply, because intimacy_reward_list_
    /// is only set there. The level is refreshed because now_rank may have changed since the list
    /// was built.
    /// </summary>
    public void OpenRewardList()
    {
        intimacy_reward_list_.intimacy_level_ = IntimacyView.now_rank;

        intimacy_reward_list_.gameObject.SetActive(true);

        intimacy_reward_list_.Open();
    }

    /// <summary>
    /// Spawns the list from the "Menu" pool under the center anchor and resets its local transform.
    /// It keeps the list inactive until OpenRewardList.
    /// </summary>
    void CreateRewardList()
    {
        GameObject obj = GameSystem.instance.pool_system.Spawn("Menu", prefab_IntimacyRewardList.transform, Vector3.zero, Quaternion.identity).gameObject;
        obj.transform.parent = prefab_manager_.GetAnchor(Anchor.Centor);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        IntimacyRewardList reward_list = obj.transform.GetComponent<IntimacyRewardList>();
        reward_list.Init(RewardData,IntimacyView.now_rank);

        reward_list.close_callback += RewardListCloseCallBack;

        reward_list.intimacy_level_ = IntimacyView.now_rank;


        this.intimacy_reward_list_ = reward_list;

        this.intimacy_reward_list_.gameObject.SetActive(false);
    }

    void RewardListCloseCallBack()
    {
        
    }


    /// <summary>
    /// Same polling pattern as RequestPresentList. On success, the intimacy view is set up from the
    /// first entry of character_data. On failure it only logs.
    /// </summary>
    IEnumerator RequestProfileData()
	{
		getCharacterDataResponse success_ = null;
		ErrorClass failure_ = null;
		getCharacterDataAPI api = new getCharacterDataAPI ();
		api.on_succeeded += (res_success) => {
			success_ = res_success;
		};
		api.on_failed += (res_failure) => {
			failure_ = res_failure;
		};
		api.Request (GameSystem.instance.data_system.user_param.session_id, GameSystem.instance.data_system.menu_system.SelectedMemberData.master_id.ToString());
		while (success_ == null && failure_ == null ) {
			yield return new WaitForEndOfFrame ();
		}
		if (success_ != null) {
			IntimacyView.Initialize (success_.character_data [0],0);
		} else if(failure_ != null) {
			Debug.Log ("RequestProfileData Error : " + (failure_ == null ? "null":failure_.message) );
		} else {
			Debug.Log ("RequestProfileData Error : Unknown");
		}
	}
}
