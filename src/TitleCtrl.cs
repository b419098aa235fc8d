/*
 * Runs the title screen in two phases that callers poll. init picks a random voice, then play
 * starts a coroutine that fades in unless dont_fade is set, stops the loading tips and loading
 * member displays, and starts the title BGM and voice. It then waits for a start-button tap or 0.5
 * seconds, shows the title widgets and sets is_end. playLeave fades to black, hides every widget
 * and then sets is_left. If init has not run, voice_name_ is empty and the voice asked for is just
 * "_00001".
 */
using UnityEngine;
using System.Collections;
using System;
using System.Diagnostics;


using Debug = UnityEngine.Debug;
using System.Collections.Generic;

public class TitleCtrl : MonoBehaviour {
    /// <summary>
    /// False while playCoroutine runs and set true only after the title widgets are shown.
    /// </summary>
    private bool is_end_ = false;
    /// <summary>
    /// Timeout flag that waitCoroutine clears on start and sets once its delay has passed.
    /// </summary>
    private bool is_wait_ = false;
    [SerializeField]
    private Title.StartButton start_button_;
    [SerializeField]
    private AppVer app_ver_;
    [SerializeField]
    private UserVer user_ver_;
    [SerializeField]
    private Title.InheritingButton inheriting_button_;
    [SerializeField]
    private Title.SupportButton support_button_;
    [SerializeField]
    private Title.ResourceDataClearButton resource_data_clear_button_;
    [SerializeField]
    private Title.UserDataClearButton user_data_clear_button_;
    [SerializeField]
    private Title.MoviePlayButton movie_play_button_;
    [SerializeField]
    private Title.ResourceLoadButton resource_load_button_;
    [SerializeField]
    private Title.AuthIDClearButton authID_clear_button_;
    [SerializeField]
    private UILabel label_touch_;
    [SerializeField]
    private Tutorial.SkipTutorialButton skip_tutorial_button_;
    [SerializeField]
    private Title.ClearCacheButton clear_cache_button_;
	[SerializeField]
	private Title.PushInfoButton push_info_button_;
	[SerializeField]
	private Title.PushDataButton push_data_button_;
	[SerializeField]
	private Title.GooglePlayButton google_play_button_;
	
	/// <summary>
	/// Random title voice base chosen by init; playCoroutine appends "_00001", e.g.
	/// "vo_title_0003_00001".
	/// </summary>
	private string voice_name_ = string.Empty;
    public string voice_name { get { return voice_name_; } }	
	
	public bool is_end { get { return is_end_; } }

    /// <summary>
    /// Passes straight through to the start button's push flag, which playCoroutine reads and
    /// clears.
    /// </summary>
    public bool is_touch {
        get { return start_button_.is_push; }
        set { start_button_.is_push = value; }
    }

    /// <summary>
    /// When true, playCoroutine skips the fade-in and the stopping of both loading displays.
    /// </summary>
    public bool dont_fade {
        get; set;
    }

    /// <summary>
    /// False while playLeaveCoroutine runs; true once the fade-out has ended and all widgets are
    /// hidden.
    /// </summary>
    public bool is_left {
        get; private set;
    }

	//最初に表示する複数アイテム
	private void itemActive() {
		GameSystem game_system = GameSystem.instance;
		UserParam user_param = game_system.data_system.user_param;

        app_ver_.gameObject.SetActive(true);
        user_ver_.gameObject.SetActive(true);

        // The inheriting button is shown only when is_review is nonzero and friend_id is
        // non-empty; otherwise this method leaves it as it was.
        bool is_inheriting = true;
        if (GameSystem.instance.data_system.is_review == 0) {
            is_inheriting = false;
        }
        if (user_param.friend_id == string.Empty) {
            is_inheriting = false;
        }
		if(is_inheriting) {
            inheriting_button_.gameObject.SetActive(true);
        }

		label_touch_.gameObject.SetActive(true);
        start_button_.gameObject.SetActive(true);
        support_button_.gameObject.SetActive(true);
        clear_cache_button_.gameObject.SetActive(true);
        movie_play_button_.gameObject.SetActive(true);

        TextManager.TextData text_data = game_system.text_manager.GetTextData("common_title_start");
        // Falls back to the literal "start" when the text entry is missing.
        label_touch_.text = (text_data == null) ? "start" : text_data.text;

        DataSystem data_system = game_system.data_system;
        user_ver_.label.text = "ID "
                               + string.Format("{0:D12}", data_system.user_param.friend_id);
        app_ver_.label.text = "Ver " + game_system.app_version;
	}//itemActive()

    /// <summary>
    /// StartCoroutine runs this up to its first yield at once, so is_wait_ is already false before
    /// playCoroutine's loop checks it.
    /// </summary>
    private IEnumerator waitCoroutine(float in_time) {
        is_wait_ = false;
        yield return new WaitForSeconds(in_time);
        is_wait_ = true;
    }//waitCoroutine()

	private IEnumerator playCoroutine() {

        GameSystem game_system = GameSystem.instance;
        SoundCtrl sound_ctrl = game_system.sound_ctrl;

        is_end_ = false;

		//ready
		if(!dont_fade) {
			//フェードインが走っていた場合、特に何もしない(演出優先)
			if(!Fade.instance.is_fade) {
				Fade.instance.fade_in(Color.black, BackKeyManager.PRIORITY.DEFAULT);
				// Polls once per frame until the fade reports it has ended.
				while(true) {
					if(Fade.instance.is_end) {
						break;
					}

					yield return null;
				}
			}
        
            LoadingTipsCtrl loading_tips_ctrl = GameSystem.instance.loading_tips_ctrl;
            // Asks the tips display to stop and waits each frame until it no longer reports
            // playing.
            if(loading_tips_ctrl.is_play) {
                loading_tips_ctrl.stop();

                while(true) {
                    if(!loading_tips_ctrl.is_play) {
                        break;
                    }

                    yield return null;
                }            
            }

            LoadingMemberCtrl loading_member_ctrl = GameSystem.instance.loading_member_ctrl;
            if(loading_member_ctrl.is_play) {
                // The member display is only asked to stop through a flag, and the wait lasts
                // until it reports is_end.
                loading_member_ctrl.is_stop = true;
                while(true) {
                    if(loading_member_ctrl.is_end) {
                         break;
                    }

                    yield return null;
                }
            }
        }

        //BGM
        sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_title_0001", true, 15.0f);

        //タッチボイス
        sound_ctrl.PlayVoice(voice_name_ + "_00001", false);

        //タイトル画面をタップするか指定時間経つまで待機
        if(!start_button_.is_push) {
            // A tap ends the wait early and stops the timer; otherwise the loop ends after 0.5
            // seconds. If the button was already pushed, neither wait happens.
            IEnumerator wait_coroutine = waitCoroutine(0.5f);
            StartCoroutine(wait_coroutine);

            while(true) {
                if(start_button_.is_push) {
                    StopCoroutine(wait_coroutine);

                    break;
                }
                
                if(is_wait_) {
                    break;
                }

                yield return null;
            }            
        }

		// Waits one more frame before the widgets are shown.
		yield return null;		

		//最初に表示する複数アイテム
		itemActive();
        
		// The tap is cleared before is_end_ turns true, so a tap made during the intro is no
		// longer set when callers see the end.
		start_button_.is_push = false;
        is_end_ = true;
    }//playCoroutine()

	//去る時のコルーチン
	private IEnumerator playLeaveCoroutine() {
		is_left = false;

        GameSystem.instance.sound_ctrl.PlaySE("se_mm_0003", false);

		// Fades out with UNLOADING_IMAGE_MAX priority, while the fade-in uses DEFAULT.
		Fade.instance.fade_out(Color.black, BackKeyManager.PRIORITY.UNLOADING_IMAGE_MAX);
		while(true) {
			if(Fade.instance.is_end) {
				break;
			}

			yield return null;
		}
		
        app_ver_.gameObject.SetActive(false);
        user_ver_.gameObject.SetActive(false);
		inheriting_button_.gameObject.SetActive(false);
		support_button_.gameObject.SetActive(false);
		clear_cache_button_.gameObject.SetActive(false);
		movie_play_button_.gameObject.SetActive(false);
		start_button_.gameObject.SetActive(false);
		label_touch_.gameObject.SetActive(false);
		
		// These extra buttons are never turned on by itemActive, but all of them are turned off
		// here too.
		resource_data_clear_button_.gameObject.SetActive(false);
		user_data_clear_button_.gameObject.SetActive(false);
		authID_clear_button_.gameObject.SetActive(false);
        skip_tutorial_button_.gameObject.SetActive(false);
		resource_load_button_.gameObject.SetActive(false);
		push_info_button_.gameObject.SetActive(false);
		push_data_button_.gameObject.SetActive(false);
		google_play_button_.gameObject.SetActive(false);

		// Set last, so a caller polling is_left sees true only after every widget has been hidden.
		is_left = true;
	}//playLeaveCoroutine()

    public void play() {
        StartCoroutine(playCoroutine());
    }

	//去る時の処理
	public void playLeave() {
		StartCoroutine(playLeaveCoroutine());
	}//playLeave()

    public void init() {
        // init chooses from 18 names.
        string[] voice_array = {
            "vo_title_0001",
            "vo_title_0002",
            "vo_title_0003",
            "vo_title_0004",
            "vo_title_0005",
            "vo_title_0006",
            "vo_title_0009",
            "vo_title_0010",
            "vo_title_0011",
            "vo_title_0012",
            "vo_title_0013",
            "vo_title_0014",
            "vo_title_0015",
            "vo_title_0016",
            "vo_title_0017",
            "vo_title_0018",
            "vo_title_0019",
            "vo_title_all",
        };

        // The integer Random.Range excludes its upper bound, so index runs 0 to 17 and each name
        // is equally likely.
        int index = UnityEngine.Random.Range(0, voice_array.Length);
        voice_name_ = voice_array[index];
    }//init()

    /// <summary>
    /// Always reports true.
    /// </summary>
    public bool LoadBGTexture { get { return true; } }

    /// <summary>
    /// Only empties the given asset's list; no texture is applied here.
    /// </summary>
    public void SetTitleFullTexture(AssetsDataLoad.AssetsData asset) {
        asset.assets_list.Clear();            
    }

}//TitleCtrl
