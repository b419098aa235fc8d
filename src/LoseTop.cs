/*
 * Drives the lose screen: on spawn it picks a mode from the previous scene's name, fills the
 * title, stamina or arena-point counts, banner and button labels for that mode, and plays an open
 * animation. Each button handler maps the mode to a state name, plays the animation in reverse and
 * passes that name to menu_base_.NextState. is_open_ and is_close_ gate every handler so no input
 * is taken while an animation runs, and OnSpawned/OnDespawned push and pop a back-key handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 敗北画面
/// </summary>
public class LoseTop : MonoBehaviour
{
    /// <summary>
    /// SetButtonType never assigns None, so the default branches in the switches below only log
    /// warnings.
    /// </summary>
    enum ButtonType
    {
        None,
        Mission,
        Arena,
        Speedrun,
    }

    /// <summary>
    /// True while the open animation plays; set and cleared only by OpenCoroutine.
    /// </summary>
    private bool is_open_ = false;
    /// <summary>
    /// Set when closing starts and cleared only in OnSpawned, so once a button is accepted every
    /// later push is ignored until the next spawn.
    /// </summary>
    private bool is_close_ = false;
    private string next_state_ = string.Empty;

    [SerializeField]
    GameObject body_ = null;
    [SerializeField]
    TransAnimation trans_anime_ = null;
    [SerializeField]
    MenuPrefabBase menu_base_ = null;

    ButtonType button_type_;

    [SerializeField]
    AssetBundleSprite lose_jump_asset_ = null;
    [SerializeField]
    UILabel title_text_ = null;
    [SerializeField]
    UILabel button_banner_text_ = null;
    [SerializeField]
    UILabel button_center_text_ = null;
    [SerializeField]
    UILabel button_left_text_ = null;
    [SerializeField]
    UILabel button_right_text_ = null;
    [SerializeField]
    GameObject button_set2_obj_ = null;
    [SerializeField]
    GameObject button_set3_obj_ = null;

    [SerializeField]
    UISprite stamina_icon_ = null;
    [SerializeField]
    UILabel stamina_now_text_ = null;
    [SerializeField]
    UILabel stamina_max_text_ = null;

    /// <summary>
    /// Scene the banner button leads to; it stays empty until SetBanner runs, and while it is empty
    /// PushBannerSide does nothing.
    /// </summary>
    string banner_jump_scene_ = string.Empty;

    void OnSpawned()
    {
        Debug.Log(" LoseTop OnSpawned");
        // Nothing else resets is_close_; without this a re-spawned screen would ignore every
        // button.
        is_close_ = false;
		StartCoroutine(OpenCoroutine());
        GameSystem.instance.button_system.back_key.enabled = true;
        GameSystem.instance.button_system.back_key.Push(PushBackKey);
    }

    void OnDespawned()
    {
        Debug.Log(" LoseTop OnDespawned");
        // Pops the handler pushed in OnSpawned, keeping the back-key stack balanced.
        GameSystem.instance.button_system.back_key.Pop();
        GameSystem.instance.sound_ctrl.StopBGM();
    }

	IEnumerator OpenCoroutine()
	{
		is_open_ = true;
		body_.SetActive(true);
        // SetButtonType must run first because every following Set call switches on button_type_.
        SetButtonType();
        SetTitle();
        SetStamina();
        SetBanner();
        SetButtonActive();
        SetButtonText();

		trans_anime_.play();
		// Polls once per frame; is_open_ stays true, blocking input, until the animation reports
		// its end.
		while(true)
		{
			if(trans_anime_.isEnd())
			{
				break;
			}
			yield return null;
		}
		is_open_ = false;
	}

	IEnumerator CloseCoroutine()
	{
		is_close_ = true;
		// Plays the open animation backwards, then passes next_state_, set by Close, to the menu
		// once it ends.
		trans_anime_.reverse();
		while(true)
		{
			if(trans_anime_.isEnd())
			{
				break;
			}
			yield return null;
		}
		menu_base_.NextState(next_state_);
	}

    void SetButtonType()
    {
        string prev_scene = GameSystem.instance.scene_ctrl.stack_scene.name_;
        Debug.Log("PrevScene " + prev_scene);
		// Defaults to Speedrun, so an unrecognized previous scene still gets the Speedrun layout
		// after the warning; e.g. "BossArenaResult" gives Arena and "QuestResult" gives Mission.
		button_type_ = ButtonType.Speedrun;

        if (prev_scene == "QuestResult")
		{
			button_type_ = ButtonType.Mission;
		}
		else if (prev_scene == "ArenaResult" || prev_scene == "BossArenaResult")
		{
			button_type_ = ButtonType.Arena;
		}
		else if (prev_scene == "SpeedrunResult")
		{
			button_type_ = ButtonType.Speedrun;
		}
		else
		{
            Debug.LogWarning("Invalid PrevScene");
		}
    }

    void SetTitle()
    {
        string title = string.Empty;

        switch (button_type_)
        {
			case ButtonType.Mission:
			case ButtonType.Speedrun :
                title = GameSystem.instance.text_manager.GetTextData("lose_title_failed").text;
                break;
			case ButtonType.Arena:
                title = GameSystem.instance.text_manager.GetTextData("lose_title_lose").text;
                break;
            default:
                Debug.LogWarning("Invalid ButtonType");
                break;
        }
		// Concatenating onto string.Empty turns a null title into an empty string.
		title_text_.text = string.Empty + title;
    }

	void SetStamina()
	{
        GameSystem game = GameSystem.instance;
        int now = 0;
        int max = 0;

        // Arena mode shows arena points and their icon instead of stamina; for None both counts
        // stay 0.
        switch ( button_type_ )
        {
            case ButtonType.Mission:
            case ButtonType.Speedrun :
                stamina_icon_.spriteName = "common_icon_stamina";
                now = game.data_system.menu_system.stamina;
                max = game.data_system.menu_system.max_stamina;
                break;
            case ButtonType.Arena:
                stamina_icon_.spriteName = "common_item_icon_arena";
                now = game.data_system.menu_system.arena_point;
                max = game.data_system.menu_system.max_arena_point;
                break;
            default:
                Debug.LogWarning("Invalid ButtonType");
                break;
        }
        stamina_now_text_.text = now.ToString();
		stamina_max_text_.text = max.ToString();
	}

    void SetButtonActive()
    {
        // Both sets are hidden first so that at most one is visible: three buttons for Mission,
        // two for Arena and Speedrun.
        button_set2_obj_.SetActive(false);
        button_set3_obj_.SetActive(false);

        switch (button_type_)
        {
			case ButtonType.Mission:
				button_set3_obj_.SetActive(true);
				break;
			case ButtonType.Arena:
				button_set2_obj_.SetActive(true);
				break;
			case ButtonType.Speedrun:
				button_set2_obj_.SetActive(true);
				break;
            default:
                Debug.LogWarning("Invalid ButtonType");
                break;
        }
    }

    void SetButtonText()
    {
        string left = string.Empty;
        string center = string.Empty;
        string right = string.Empty;

        // Mission fills left and right and leaves center empty; Arena and Speedrun fill only
        // center, matching SetButtonActive.
        switch (button_type_)
        {
            case ButtonType.Mission :
                left = GameSystem.instance.text_manager.GetTextData("lose_button_retry").text;
                right = GameSystem.instance.text_manager.GetTextData("lose_button_mission").text;
                break;
            case ButtonType.Arena :
                center = GameSystem.instance.text_manager.GetTextData("lose_button_rival").text;
                break;
			case ButtonType.Speedrun :
                var data = GameSystem.instance.text_manager.GetTextData("lose_button_speedrun");
                // Only Speedrun falls back to a built-in label when the text entry is missing.
                center = data != null ? data.text : "回廊へ";
				break;
            default :
                Debug.LogWarning("Invalid ButtonType");
                break;
        }
        button_center_text_.text = center;
        button_left_text_.text = left;
        button_right_text_.text = right;
    }

    void SetBanner()
    {
        // The banner image comes from banner_name_on_lost, but the jump target and hint are always
        // the gacha ones.
        string banner_name = GameSystem.instance.data_system.menu_system.banner_name_on_lost;
        SetJumpBanner(banner_name);

        banner_jump_scene_ = "Gacha";
        button_banner_text_.text = GameSystem.instance.text_manager.GetTextData("lose_hint_gacha").text;
	}

    void SetJumpBanner(string in_filename)
	{
        lose_jump_asset_.LoadTexture("AssetBundle/Banner/", "hometop", in_filename, false, null);
	}

	/// <summary>
	/// Only the banner and home paths call this, so Retry, Mission, Pvp and Speedrun keep the
	/// current mission id and battle type.
	/// </summary>
	void ClearMissionID()
	{
        GameSystem.instance.data_system.battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.NORMAL;
        GameSystem.instance.data_system.quest_data_system.mission_id = 0;
	}

    void PushBackKey()
    {
        Debug.Log(" LoseTop PushBackKey");
        if( ! IsCanPush() ){ return; }
    }

    void PushBannerSide()
    {
        Debug.Log(" LoseTop PushBannerSide");
        if(!IsCanPush()){ return; }
        PlaySESelect();
        if (banner_jump_scene_ != string.Empty)
        {
            Debug.Log(" Jump To " + banner_jump_scene_);
            ClearMissionID();
            Close(banner_jump_scene_);
        }
    }

    void PushCenter()
    {
        Debug.Log(" LoseTop PushCenter");
        if(!IsCanPush()){ return; }
        PlaySESelect();
        // Arena leads to "Pvp" and Speedrun to "Speedrun"; Mission has no center button.
        switch (button_type_)
        {
            case ButtonType.Arena :
                Close("Pvp");
                break;
			case ButtonType.Speedrun :
				Close("Speedrun");
				break;
            default :
                Debug.LogWarning("Invalid ButtonType");
                break;
        }
    }

    /// <summary>
    /// Left and right exist only for Mission: left gives "Retry" and right gives "Mission".
    /// </summary>
    void PushLeft()
    {
        Debug.Log(" LoseTop PushLeft");
        if(!IsCanPush()){ return; }
        PlaySESelect();
        switch (button_type_)
        {
            case ButtonType.Mission:
                Close("Retry");
                break;
            default:
                Debug.LogWarning("Invalid ButtonType");
                break;
        }
    }

    void PushRight()
    {
        Debug.Log(" LoseTop PushRight");
        if(!IsCanPush()){ return; }
        PlaySESelect();
        switch (button_type_)
        {
			case ButtonType.Mission :
                Close("Mission");
				break;
            default :
                Debug.LogWarning("Invalid ButtonType");
                break;
        }
    }

    void PushHome()
    {
        Debug.Log(" LoseTop PushHome");
        if(!IsCanPush()){ return; }
        PlaySESelect();
		ClearMissionID();
        Close("Home");
    }

    /// <summary>
    /// CloseCoroutine reads next_state_ once isEnd() returns true.
    /// </summary>
    void Close(string next_state)
    {
        StartCoroutine(CloseCoroutine());
        next_state_ = next_state;
    }

	/// <summary>
	/// False during either animation; e.g. a second tap during the close animation is dropped, so
	/// Close runs at most once per spawn.
	/// </summary>
	bool IsCanPush()
	{
		bool is_can = true;
		if (is_open_) { is_can = false; }
		if (is_close_) { is_can = false; }
		return is_can;
	}

    void PlaySESelect()
    {
        // Every button handler except PushBackKey plays this before acting.
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
    }
}
