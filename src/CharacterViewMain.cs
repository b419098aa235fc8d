/*
 * Runs the character view screen. Start loads the menu sound effects and, when an avatar is being
 * edited, copies the user's saved avatar into the view-mode avatar and moves the camera in. A
 * coroutine then waits for the loading tips to stop before enabling the back key. On exit,
 * EndCallBack either saves the edited avatar through setAvatarAPI, polling until the request ends,
 * or goes straight to EndCharacterView. EndCharacterView clears the menu sounds and the voices
 * that LoadVoise recorded in voise_list_, then despawns the Menu and Character pools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//////////////////////////////////////////////////
// CharacterViewMain クラス：
// キャラクタービュー画面メイン処理
//////////////////////////////////////////////////
public class CharacterViewMain : MenuMainBase
{
	public const int	VIEW_SAVE_DATA_NUM = 5;

	public MenuBackGround back_ground_sprite_;
	public ViewModeCharacterManager change_character_;
	public CharacterViewArrangementService arrangement_service_;
	public MenuViewDressUpMainButtonManager button_manager_;
	public Transform camera_axis_;
	public Transform camera_;
	public ViewController view_Controller_; 
	public LookatTargetViewMode target_view_mode_;
	private MenuViewArrangeWindow arrange_window_;
	private ViewModeCharacterManager mode_character_manager_;
	public GameObject bg_cam_;
	public DictionaryBack back_data_;
	public int chara_id_;
	public bool back_main_;
	GameSystem game_system_;

	/// <summary>
	/// Holds each voice asset name passed to SoundDataLoadList by LoadVoise, so that RemoveVoise
	/// can clear them when the view ends.
	/// </summary>
	List<string> voise_list_ = new List<string>();

	// アバター更新
	private setAvatarAPI setAvatarAPI_ = new setAvatarAPI();

	public MenuViewArrangeWindow arrange_window
	{
		get { return arrange_window_; }
		set { arrange_window_ = value; }
	}

	public ViewModeCharacterManager mode_character_manager
	{
		get{ return mode_character_manager_; }
		set { mode_character_manager_ = value;}
	}

	/// <summary>
	/// A negative weapon_id, with the camera permission check passing, shows the bg_cam_ object
	/// instead of the sprite. Otherwise the sprite gets the back data's asset name and Start is
	/// called again so it loads that asset.
	/// </summary>
	public void SetBackGround(DictionaryBack back_data){

		back_data_ = back_data;

		if (back_data.weapon_id < 0 && Seven.CheckAndroidPermission("android.permission.CAMERA")) {
			back_ground_sprite_.gameObject.SetActive (false);
			bg_cam_.SetActive (true);
		} else {
			back_ground_sprite_.gameObject.SetActive (true);
			bg_cam_.SetActive (false);
			back_ground_sprite_.asset_data_name_ = back_data.sprite_text_;
			back_ground_sprite_.Start ();
		}

	}

	/// <summary>
	/// Only the last two digits of set_id pick the character. For example, 1203 % 100 = 3 gives
	/// "vo_gacha_0003", loaded from "voice/gacha/".
	/// </summary>
	public void LoadVoise(int set_id){
		// リザルトで使うボイスをロードしておく処理
		int chara_id = set_id % 100;
		UnityEngine.Debug.Log(string.Format("l_character_id {0}",chara_id));
		string voise_path = "vo_gacha_" + chara_id.ToString ("D4");
		UnityEngine.Debug.Log("LoadVoise ="+voise_path);
		game_system_ .sound_ctrl.SoundDataLoadList ("voice/gacha/", voise_path);
		voise_list_.Add (voise_path);
		}

	public void RemoveVoise(){
		foreach (string obj in voise_list_) {
			game_system_.sound_ctrl.SoundDataClear (obj);
		}
	}

	/// <summary>
	/// game_system_ is assigned here, and every other method in this class reads it, so they rely
	/// on Start having run first.
	/// </summary>
	protected override void Start()
	{
		game_system_ = GameSystem.instance;
		game_system_.loading_tips_ctrl.stop ();

		if (game_system_.data_system.menu_system.is_edit_avatar)
		{
			AvatarParam view_avatar = game_system_.data_system.user_param.get_view_mode_avatar_data (game_system_.data_system.menu_system.edit_chara);
			AvatarParam user_avatar = game_system_.data_system.user_param.get_avatar_data (game_system_.data_system.menu_system.edit_chara);
			// A new list is built so that edits in the view change only the view-mode avatar's
			// accessories, not the user's list, until SetAvatarRequest copies them back.
			view_avatar.accessories_id_list = new List<int> (user_avatar.accessories_id_list);
			view_avatar.body_id = user_avatar.body_id;
			view_avatar.character_id = user_avatar.character_id;
			view_avatar.face_id = user_avatar.face_id;
			view_avatar.hair_id = user_avatar.hair_id;

			change_character_.GetViewModeCostumeManager (0).outline_active_ = false;

			camera_axis_.localPosition = new Vector3 (0, 0, -8.5f);
			camera_.localRotation = Quaternion.Euler (4, 0, 0);

		}

//		SEの読み込み
		GameSystem.instance.sound_ctrl.SoundDataLoadList("se/", "sound_menu");


		base.Start ();

		StartCoroutine(LoadingCoroutine());
		
	}

	/// <summary>
	/// Checks the loading tips once per frame and re-enables the back key only after they stop
	/// playing.
	/// </summary>
	IEnumerator LoadingCoroutine(){
		while (true) {
			
			if (!game_system_.loading_tips_ctrl.is_play) break; 

			yield return null;
		}
		game_system_.button_system.back_key.enabled = true;
		UnityEngine.Debug.Log ("End Loading Tips!!");
	}
	protected override void EndCallBack()
	{
		UnityEngine.Debug.Log("CharacterViewEnd");
		game_system_.button_system.back_key.Pop();
		// In edit mode the avatar is saved first, and EndCharacterView runs only after the request
		// succeeds. The flag is cleared right after the request starts.
		if (game_system_.data_system.menu_system.is_edit_avatar)
		{
			SetAvatarRequest ();
			game_system_.data_system.menu_system.is_edit_avatar = false;
		} else
		{
			EndCharacterView ();;
		}
	}

	private void EndCharacterView()
	{
//		サウンドの終了処理
		game_system_.sound_ctrl.SoundDataClear ("sound_menu");
		RemoveVoise ();
		game_system_.data_system.menu_system.is_edit_avatar = false;

		game_system_.pool_system.DespawnAll ("Menu");
		game_system_.pool_system.DespawnAll ("Character");
	}

	/// <summary>
	/// Copies the view-mode avatar back into the user avatar, shows the loading indicator and sends
	/// the edited character with body, hair and accessories. Face and character id are copied
	/// locally but are not passed to Request.
	/// </summary>
	void SetAvatarRequest()
	{
		AvatarParam view_avatar = game_system_.data_system.user_param.get_view_mode_avatar_data (game_system_.data_system.menu_system.edit_chara);
		AvatarParam user_avatar = game_system_.data_system.user_param.get_avatar_data (game_system_.data_system.menu_system.edit_chara);
		user_avatar.accessories_id_list = new List<int> (view_avatar.accessories_id_list);
		user_avatar.body_id = view_avatar.body_id;
		user_avatar.character_id = view_avatar.character_id;
		user_avatar.face_id = view_avatar.face_id;
		user_avatar.hair_id = view_avatar.hair_id;

		DataSystem data_system = game_system_.data_system;
		UnityEngine.Debug.Log(string.Format("getAllInventoryAPI ,Session_id : {0}", data_system.user_param.session_id)); 
		game_system_.loading.play();
		setAvatarAPI_.Request (
			game_system_.data_system.menu_system.edit_chara,
			user_avatar.body_id,
			user_avatar.hair_id,
			user_avatar.accessories_id_list);
		StartCoroutine(GetAllInventoryCoroutine());
	}

	/// <summary>
	/// Waits until the request ends, plus one more frame, then hides the loading indicator. On
	/// error it calls SetAvatarRequest again, which starts a new copy of this coroutine, so the
	/// save repeats until a request succeeds.
	/// </summary>
	IEnumerator GetAllInventoryCoroutine()
	{
		while (true)
		{
			if (setAvatarAPI_.is_end) break; 
			yield return null;
		}
		yield return null;
		game_system_.loading.end();

		if (!setAvatarAPI_.is_error) {
			EndCharacterView ();
		} else {
			SetAvatarRequest ();
		}
	}

}
