/*
 * Drives one home-screen button for the selected character, with kind_ choosing which menu screen
 * it opens. On enable it looks up HomeMain and the intimacy sprite, then InitIntimacy fills the
 * intimacy view and the badge for that character. A push is accepted only while buttons are in the
 * Window state; it locks the buttons, shows loading and fetches the full character list to pick
 * the selected member. It then fetches that member's detailed data, clears its cached voices,
 * stores it as the profile and moves the menu on. If either request fails, loading ends and the
 * buttons go back to Window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterTopList : MonoBehaviour {

  private enum HomeCharacterTopList
  {
    kStatus,
    kChangeEquipment,
    kPresent,
    kEpisode,
    kEditAvatar,
  }

  [SerializeField] HomeCharacterTopList kind_;
  [SerializeField] MenuPrefabBase     menu_base_;

  /// <summary>
  /// Makes GetStatusWindow wait only the first time it runs on this component; later calls return
  /// at once.
  /// </summary>
  private bool first = false;
  private List<WebClient.Struct.CharacterListData> character_list_data_;
	public WebClient.Struct.CharacterData CharaData { get; private set; }
  
  private HomeMain main_;
  private IntimacyViewControll intimacy_;
  private GameSystem game_system_;

  [SerializeField] GameObject batch_;
  [SerializeField] UILabel batch_text_;
	/// <summary>
	/// game_system_ is only assigned here, so PushButton and the request coroutines depend on Start
	/// having run; InitIntimacy reads GameSystem.instance directly because OnEnable runs before
	/// Start.
	/// </summary>
	public void Start () {
    game_system_ = GameSystem.instance;
	}

  void OnEnable()
  {
    main_ = GameObject.Find("HomeMain").GetComponent<HomeMain>();

    intimacy_ = GameObject.Find("IntimacySprite").GetComponent<IntimacyViewControll>();

    StartCoroutine(InitIntimacy());
  }

	public void PushButton () {

    // Setting the state to Off right away stops repeat pushes from starting a second request chain
    // while the first is pending.
    if (game_system_.button_system.isButtonState(ButtonState.Window))
    {
      game_system_.button_system.state = ButtonState.Off;
      game_system_.loading.play();
      StartCoroutine(RequestCharaDataListCoroutine());
    }
	}

  /// <summary>
  /// Only the kPresent kind is affected: disabling the collider stops taps and the grey tint shows
  /// it as unavailable.
  /// </summary>
  void NotActivePresentButton() 
  {
    if (kind_ == HomeCharacterTopList.kPresent)
    {
      GetComponent<BoxCollider>().enabled = false;
      GetComponent<UISprite>().color = Color.grey;
    }
  }

  /// <summary>
  /// The 0.1 second wait happens only while first is false, so only the first status open is
  /// delayed.
  /// </summary>
  IEnumerator GetStatusWindow()
  {
    if (!first) {
      yield return new WaitForSeconds(0.1f);
      first = true;
    }
  }

  void CloseWindow(GameObject obj)
  {
    game_system_.button_system.state = ButtonState.Window;
    menu_base_.BackState("DetailWindow");
  }

  IEnumerator RequestCharaDataListCoroutine() {
    WebClient.API.character.getCharacterListResponse success_ = null;
    WebClient.API.ErrorClass failure_ = null;

		getAllCharacterListAPI api = new getAllCharacterListAPI();
		api.on_succeeded += (res_success) => {
			success_ = res_success;
		};
		api.on_failed += (res_failure) => {
			failure_ = res_failure;
		};
		api.Request();

		// Polls once per frame until one of the two callbacks has stored its result.
		while (success_ == null && failure_ == null) {
			yield return new WaitForEndOfFrame();
		}

		if (success_ != null) {
			character_list_data_ = success_.character_data;
			// SetCharaData has to run before the second request, which sends
			// SelectedMemberData.master_id; if no list entry matches, the member selected earlier
			// is sent instead.
			SetCharaData();
			StartCoroutine( RequestCharaDataCoroutine() );

		} else if (failure_ != null) {
			Debug.Log( "CharaDataRequest Error : " + ((failure_ == null) ? "null" : failure_.message) );
			game_system_.loading.end();
			game_system_.button_system.state = ButtonState.Window;

		} else {
			Debug.Log( "CharaDataRequest Error : Unknown" );
		}
  }

  IEnumerator RequestCharaDataCoroutine() {
    WebClient.API.character.getCharacterDataResponse success_ = null;
    WebClient.API.ErrorClass failure_ = null;

		getCharacterDataAPI api = new getCharacterDataAPI();
		api.on_succeeded += (res_success) => {
			success_ = res_success;
		};
		api.on_failed += (res_failure) => {
			failure_ = res_failure;
		};

		api.Request( game_system_.data_system.user_param.session_id,  game_system_.data_system.menu_system.SelectedMemberData.master_id.ToString() );

		while (success_ == null && failure_ == null) {
			yield return new WaitForEndOfFrame();
		}

		if (success_ != null) {
			// Only the first entry of the response array is kept.
			this.CharaData = success_.character_data[0];

      // ボイスのキャッシュをクリア
      string id_name = (main_.character_arrangement.select_character_id % 10000000).ToString("D4");
      string voice_name = "vo_home_" + id_name;
      game_system_.sound_ctrl.SoundDataClear(voice_name);
      voice_name = "vo_common_" + id_name;
      game_system_.sound_ctrl.SoundDataClear(voice_name);

      // Stored before NextState so the screen opened next can read the fetched profile.
      game_system_.data_system.menu_system.SelectedProfileData = this.CharaData;
        // The loading indicator is ended here on success; the failure branch ends it too and
        // returns the buttons to Window.
        game_system_.loading.end();
        this.NextState();
		} else if (failure_ != null) {
			Debug.Log( "CharaDataRequest Error : " + ((failure_ == null) ? "null" : failure_.message) );
			game_system_.loading.end();
			game_system_.button_system.state = ButtonState.Window;

		} else {
			Debug.Log( "CharaDataRequest Error : Unknown" );
		}
  }

  void SetCharaData()
  {
    if(character_list_data_ != null)
    {
      // Every entry is scanned, so if several share the selected id the last one becomes
      // SelectedMemberData.
      for(int index = 0; index < character_list_data_.Count; index++)
      {
        if(character_list_data_[index].master_id == main_.character_arrangement.select_character_id)
        {
          game_system_.data_system.menu_system.SelectedMemberData = character_list_data_[index];
        }
      }
    }
  }

  void NextState()
  {
    switch (kind_)
    {
    case HomeCharacterTopList.kStatus:
      // Only the status screen switches buttons to Popup before opening.
      game_system_.button_system.state = ButtonState.Popup;
      menu_base_.NextState("Status");
      StartCoroutine(GetStatusWindow());
      break;
    case HomeCharacterTopList.kChangeEquipment:
      menu_base_.NextState("Menu_ViewCharacter");
      break;
    case HomeCharacterTopList.kPresent:
      menu_base_.NextState("Present");
      break;
    case HomeCharacterTopList.kEpisode:
      // Tells the episode screen to return to the profile scene when it is left.
      game_system_.data_system.menu_system.EpisodeBackSceneName = "Menu_Profile";
      menu_base_.NextState("Episode");
      break;
    case HomeCharacterTopList.kEditAvatar:
      game_system_.data_system.menu_system.is_edit_avatar = true;
      // The edit flag and the character id are stored before the state change so the avatar editor
      // knows which character to edit.
      game_system_.data_system.menu_system.edit_chara = main_.character_arrangement.select_character_id;
      menu_base_.NextState("EditAvatar");
      break;
    }
  }

  private IEnumerator InitIntimacy()
  {
    if (main_.character_arrangement.select_character_id == 0)
    {
      yield return null;
    }

    intimacy_.Initialize(null, main_.character_arrangement.select_character_id); 

    // The badge object is optional; when present it shows the character's new_badge count and is
    // hidden when that count is zero.
    if (batch_ != null)
    {
      int launcher_num = GameSystem.instance.data_system.user_param.get_character_launcher_data(main_.character_arrangement.select_character_id).launcher.new_badge;
      if (launcher_num != 0)
      {
        batch_.SetActive(true);
        batch_text_.text = launcher_num.ToString();
      }
      else
      {
        batch_.SetActive(false);
      }
    }
  }
}
