/*
 * Drives the save-slot list of the character view. It pads the user's avatar save data to at least
 * five slots, spawns one MenuViewDressUpDataPlate per slot into an endless scroll, and wires each
 * plate's save and load buttons to confirmation popups. Confirming a save snapshots each active
 * character's placement, pose and costume, plus the camera and background, into that slot and
 * persists it. Confirming a load removes the active characters and rebuilds the scene from the
 * slot. first_time_translate_ starts true and is cleared by the first completed save or load,
 * which changes popup wording and plate button layout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MenuViewDataPlateManager : MonoBehaviour {
	/// <summary>
	/// Set by LoadViewChara when a camera background is requested without Android camera
	/// permission; SetSelectState reads it to show the error popup, and NotPermissionPopup clears
	/// it.
	/// </summary>
	private bool is_not_permission_ = false;
	private CharacterViewMain main_;
	private PopupSystem popup;
	[SerializeField]private Transform spawn_prefab_;
	[SerializeField]private Common.UI.EndlessScroll plate_root_;
	private List<MenuViewDressUpDataPlate> data_plate_list_ = new List<MenuViewDressUpDataPlate>();
	/// <summary>
	/// Slot index of the plate showing the edit icon; -1 until the first save or load.
	/// </summary>
	private int editing_index_ = -1;
	/// <summary>
	/// True until the first completed save or load; plates and popups read it to choose the
	/// new-data layout and wording.
	/// </summary>
	private bool first_time_translate_;
	private MenuViewSaveWindow save_window_;
	/// <summary>
	/// CharacterViewMain is found by object name, so that object must exist when this starts; the
	/// flag is set before SetPlateList because plates read it while spawning.
	/// </summary>
	private void Start () {
		popup = GameSystem.instance.popup_system;
		main_ = GameObject.Find("CharacterViewMain").GetComponent<CharacterViewMain>();
		first_time_translate_ = true;
		SetPlateList();
	}
	private void OnEnable(){
		// The save window is looked up once and kept for later enables.
		if(null == save_window_){
			save_window_ = GetComponentInParent<MenuViewSaveWindow>();
		}
	}
	public void SetPlateList(){
		// The scroll covers items 0 to 4, so only five items are laid out even if more plates are
		// spawned.
		plate_root_.onInitializeItem = OnInitializeItem;
		plate_root_.minIndex = 0;
		plate_root_.maxIndex = 4;
		plate_root_.SortFromMinIndex();
		SpawnPlate();
		plate_root_.mScroll.ResetPosition();
		// Sorting by plate index keeps list position equal to slot index, which UpdatePlate relies
		// on.
		data_plate_list_.Sort( (a,b) => {
			return a.index - b.index;
		});
	}
	private void OnInitializeItem( GameObject game_object, int warp_index, int real_index) {
		// Toggling the recycled item off and on re-runs its enable handling before it is refilled.
		game_object.SetActive(false);
		game_object.SetActive(true);
		MenuViewDressUpDataPlate plate = game_object.GetComponent<MenuViewDressUpDataPlate>();
		// real_index picks both the list entry and the slot whose data the plate shows.
		plate.SetPlateParam( data_plate_list_[real_index] ,real_index,first_time_translate_);
		plate.SwapButtonPosition(first_time_translate_);
	}
	///<summary>
	///セーブスロット数分のプレートを生成する
	///</summary>
	private void SpawnPlate(){
		// Pads the save list up to five slots; for example, three stored slots get two empty
		// AvatarSaveList entries appended, while six stay six.
		int slot_count = GameSystem.instance.data_system.user_param.view_mode_avatar_save_data.Count;
		if(slot_count < 5){
			for(int i = slot_count; i < 5;i++){
				GameSystem.instance.data_system.user_param.view_mode_avatar_save_data.Add(new AvatarSaveList());
			}
		}
		slot_count = GameSystem.instance.data_system.user_param.view_mode_avatar_save_data.Count;
		for(int i = 0;i < slot_count;++i){
			// Each plate comes from the "Menu" pool under the scroll root; position and scale are
			// reset because a pooled object may keep an earlier transform.
			var prefab = GameSystem.instance.pool_system.Spawn("Menu",spawn_prefab_,Vector3.zero,Quaternion.identity,plate_root_.transform);
			prefab.localPosition = Vector3.zero;
			prefab.localScale = Vector3.one;
			var plate = prefab.GetComponent<MenuViewDressUpDataPlate>();
			plate.save_button_event_ = SaveButtonEvent;
			plate.load_button_event_ = LoadButtonEvent;
			data_plate_list_.Add(plate);
			// The plate's list position i becomes its slot index.
			plate.SetPlateParam(plate,i,first_time_translate_);
		}
	}
	/// <summary>
	/// index arrives as plate index minus one, so OK passes index + 1 on; a plate with index 2
	/// sends 1 and saves into slot 2.
	/// </summary>
	private void SaveButtonEvent(int index){
		var param =new PopupParam();
		param.popup_mode_ = PopupMode.Select;
		param.header_fixed_text_ = "保存";
		param.popup_fixed_text_= "設定内容を保存します よろしいですか？";
		param.header_text_key_ = "keep";
		param.popup_text_key_ = "save_message";
		// Before the first save the popup offers to create data instead of overwriting.
		if(first_time_translate_){
			param.header_fixed_text_ = "新規作成";
			param.popup_fixed_text_= "セーブデータを作成しますか？";
			param.header_text_key_ = "data_create";
			param.popup_text_key_ = "data_create_message";
		}
		param.no_call_back_ = ()=>{
			popup.Close();
		};
		param.ok_call_back_ = ()=>{
			OKButtonEvent(index + 1);
		};
		OpenWindow(param);
	}
	private void CancelButtonEvent(){
		PopupParam  param =new PopupParam();
		param.popup_mode_ = PopupMode.Select;
		param.header_fixed_text_ = "未保存";
		param.popup_fixed_text_ = "設定したデータは保存されていません よろしいですか？";
		param.header_text_key_ = "data_create";
		param.popup_text_key_ = "data_create_message";
		param.no_call_back_ = ()=>{
			// Answering no goes back to the save confirmation for the slot being edited.
			SaveButtonEvent(editing_index_);
		};
		param.ok_call_back_ = ()=>{
			popup.Close();
		};
		OpenWindow(param);
	}
	private void OKButtonEvent(int index){
		var param =new PopupParam();
		param.popup_mode_ = PopupMode.Normal;
		param.header_fixed_text_ = "保存完了";
		param.popup_fixed_text_= "セーブリストに保存されました";
		param.header_text_key_ = "data_create";
		param.popup_text_key_ = "data_create_message";
		if(first_time_translate_){
			param.header_fixed_text_ = "作成完了";
			param.popup_fixed_text_= "セーブデータを作成しました。\n＊セーブしなければデータは破棄されます";
			param.header_text_key_ = "data_create";
			param.popup_text_key_ = "data_create_message";
		}
		param.ok_call_back_ = ()=>{
			popup.Close();
			SetSelectState();
		};
		// The flag is cleared only after the texts above were chosen; SaveCurrentTime must run
		// before UpdateTimeStamp because the latter reads save_time_, and buttons swapped for the
		// first-time layout are returned to place last.
		SetFirstTimeTanslate();
		OpenWindow(param);
		UpdatePlate(index);
		SaveViewChara(index);
		SaveCurrentTime(index);
		UpdateTimeStamp(index);
		foreach(MenuViewDressUpDataPlate plate in data_plate_list_){
			plate.ResetButtonPosition();
		}
	}
	///<summary>
	///キャラ情報を保存する
	///</summary>
	private void SaveViewChara(int index){
		// The slot is rebuilt from scratch, so if no character is active it ends up with no
		// entries and its camera and background fields keep their old values.
		GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index].save_data.Clear();
		foreach(ViewModeCostumeManager costume_manager in main_.change_character_.GetList()){
			int chara_id = costume_manager.character_id;
			// Inactive costume managers are skipped; each active one adds one entry with grid
			// position, rotation, look angles, eye offsets, gaze target, face, motion and costume
			// data, floats truncated to int.
			if(costume_manager.active == false)continue;
			int[] pos = main_.arrangement_service_.GetCharacterPosition(chara_id);
			AvatarSaveData save_data = new AvatarSaveData();
			save_data.x = pos[0];
			save_data.y = pos[1];
			save_data.rotation_ = (int)costume_manager.transform.localEulerAngles.y;
			save_data.angle_h_ = (int)costume_manager.character_resources_.AngleH;
			save_data.angle_v_ = (int)costume_manager.character_resources_.AngleV;
			save_data.eye_delta_x_ = (int)costume_manager.character_resources_.LookCameraDelta.x;
			save_data.eye_delta_y_ = (int)costume_manager.character_resources_.LookCameraDelta.y;
			save_data.target_x_ = (int)costume_manager.character_resources_.target_positon.x;
			save_data.target_y_ = (int)costume_manager.character_resources_.target_positon.y;
			save_data.target_z_ = (int)costume_manager.character_resources_.target_positon.z;
			save_data.emotion = costume_manager.play_facial_id_;
			save_data.motion = costume_manager.play_motion_id_;
			save_data.save_data = GameSystem.instance.data_system.user_param.get_view_mode_avatar_data(chara_id);
			AvatarSaveList avatar_save_list =GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index];
			// Background and camera are slot-wide values, rewritten with the same data on every
			// pass of the loop.
			avatar_save_list.background_ = main_.back_data_.weapon_id;
			avatar_save_list.save_data.Add(save_data);
			// Camera floats are kept as fixed-point ints scaled by 10000, so an angle of 0.12345
			// is saved as 1234 and loads back as 0.1234.
			avatar_save_list.camera_angle_x = (int) (main_.target_view_mode_.camera_angle_.x * 10000);
			avatar_save_list.camera_angle_y = (int) (main_.target_view_mode_.camera_angle_.y * 10000);
			avatar_save_list.camera_root_angle_x = (int) (main_.target_view_mode_.root_angele_.x * 10000);
			avatar_save_list.camera_root_angle_y = (int) (main_.target_view_mode_.root_angele_.y * 10000);
			avatar_save_list.camera_zoom = (int) (main_.target_view_mode_.zoom_volume_ * 10000);
		}
		// Persists the whole user data, then refreshes the visible scroll items.
		GameSystem.instance.data_system.SaveParam();
		plate_root_.ForceUpdateItem();
	}
	private void SaveCurrentTime(int index){
		// The current UTC time is converted by Seven.FromDateTime into the int kept as save_time_,
		// which Seven.fromUnixTime turns back into a DateTime for display.
		GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index].save_time_ = Seven.FromDateTime(DateTime.UtcNow);
	}
	private void LoadButtonEvent(int index){
		var param =new PopupParam();
		param.popup_mode_ = PopupMode.Select;
		param.header_fixed_text_ = "ロード";
		param.popup_fixed_text_= "ロードします よろしいですか？";
		param.header_text_key_ = "data_create";
		param.popup_text_key_ = "data_create_message";
		param.no_call_back_ = ()=>{
			popup.Close();
		};
		param.ok_call_back_ = ()=>{
			// Same index convention as saving: the plate sends index minus one and this adds one
			// back.
			LoadCompleted(index + 1);
		};
		OpenWindow(param);
	}
	private void LoadCompleted(int index){
		var param =new PopupParam();
		param.popup_mode_ = PopupMode.Normal;
		param.header_fixed_text_ = "ロード完了";
		param.popup_fixed_text_= "ロードが完了しました";
		param.header_text_key_ = "data_create";
		param.popup_text_key_ = "data_create_message";
		// SetSelectState runs while this popup is still open, so the permission error that it may
		// open replaces this popup once it has closed.
		param.ok_call_back_ = ()=>{
			SetSelectState();
			popup.Close();
		};
		// LoadViewChara may set is_not_permission_, which the OK callback then acts on through
		// SetSelectState.
		SetFirstTimeTanslate();
		OpenWindow(param);
		UpdatePlate(index);
		LoadViewChara(index);
		foreach(MenuViewDressUpDataPlate plate in data_plate_list_){
			plate.ResetButtonPosition();
		}
	}
	private void NotPermissionPopup(){
		// Cleared first so that SetSelectState in the OK callback takes the normal branch instead
		// of reopening this popup.
		is_not_permission_ = false;
		PopupParam param =new PopupParam();
		param.popup_mode_ = PopupMode.Normal;
		param.header_fixed_text_ = "エラー";
		param.popup_fixed_text_ = "カメラのパーミッションの設定を確認してください。";
		param.header_text_key_ = "data_create";
		param.popup_text_key_ = "data_create_message";
		param.ok_call_back_ = ()=>{
			popup.Close();
			SetSelectState();
		};
		OpenWindow(param);
	}
	///<summary>
	///キャラをロードする
	///</summary>
	private void LoadViewChara(int index){
		// Every active character is removed and its position released before the slot's characters
		// are placed, so a load replaces the scene rather than adding to it.
		foreach(UserCharacterParam param in GameSystem.instance.data_system.user_param.character_param){
			if(main_.change_character_.chara_active_dictionary_[param.character_id] == false)continue;
			main_.arrangement_service_.ReleasePosition(param.character_id);
			main_.change_character_.DeleteChara(param.character_id);
		}
		foreach(AvatarSaveData data in GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index].save_data){
			AvatarParam avatar_data = GameSystem.instance.data_system.user_param.get_view_mode_avatar_data(data.save_data.character_id);
			// Saved costume data is written back only for characters that already have avatar
			// data.
			if(avatar_data != null){
				GameSystem.instance.data_system.user_param.set_view_mode_avatar_data(data.save_data);
			}
			ViewMakeCharaParam param = new ViewMakeCharaParam();
			param.x = data.x;
			// The saved grid y becomes the z coordinate of the new character.
			param.z = data.y;
			param.angle_h_ = data.angle_h_;
			param.angle_v_ = data.angle_v_;
			param.rotation_ = data.rotation_;
			param.target_x_ = data.target_x_;
			param.target_y_ = data.target_y_;
			param.target_z_ = data.target_z_;
			param.play_facial_id_ = data.emotion;
			param.play_motion_id_ = data.motion;
			SetViewChara(data.save_data.character_id , param);
		}
		AvatarSaveList avatar_save_list = GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index];
		// Dividing by 10000f restores the fixed-point camera values written by SaveViewChara.
		main_.target_view_mode_.SetCameraAngele(avatar_save_list.camera_angle_x / 10000f , avatar_save_list.camera_angle_y / 10000f);
		main_.target_view_mode_.SetRootAngele(avatar_save_list.camera_root_angle_x / 10000f , avatar_save_list.camera_root_angle_y / 10000f);
		main_.target_view_mode_.SetZoom(avatar_save_list.camera_zoom / 10000f);
		int back_id = avatar_save_list.background_;
		DictionaryBack dictionary_back = null;
		// A non-negative id selects a dictionary background; a negative id means a camera
		// background, applied only when Android camera permission is granted and otherwise
		// recorded in is_not_permission_.
		if(back_id >= 0){
			dictionary_back = GameSystem.instance.data_system.dictionary_data_system.GetBackDictionary(back_id);
			main_.SetBackGround(dictionary_back);
		}else{
			dictionary_back = new DictionaryBack();
			dictionary_back.weapon_id = -1;
			if (Seven.CheckAndroidPermission("android.permission.CAMERA")) {
				main_.SetBackGround(dictionary_back);
			} else {
				is_not_permission_ = true;
			}
		}
	}
	private void SetViewChara(int chara_id,ViewMakeCharaParam in_param){
		// A character is created only while fewer than four are present, but the eye setting of
		// all characters is switched off either way.
		if(main_.change_character_.total_count_ < 4){
			int[] pos = new int[2]{in_param.x,in_param.z};
			main_.arrangement_service_.SetPosition(pos, chara_id);
			main_.change_character_.MakeChara(chara_id, in_param ,MakeCharaCallBack);
		}
		main_.button_manager_.ChangeAllEye(false);
	}
	/// <summary>
	/// Runs once a character has been made: plays the saved face, plays the motion only for ids
	/// above 1, restores eye angles and gaze target, and sets y rotation to the saved value while
	/// keeping x and z.
	/// </summary>
	private void MakeCharaCallBack( ViewModeCostumeManager costume_manager ){
		ResourcesViewModeFacialMotion facial_motion = GameSystem.instance.data_system.resources_data_system.GetViewModeFacialMotion( costume_manager.play_facial_id_ );
		main_.change_character_.PlayFacialMotion( costume_manager.character_id , facial_motion );
		if(costume_manager.play_motion_id_ > 1){
			DictionaryViewModeMotion motion = GameSystem.instance.data_system.dictionary_data_system.GetViewModeMotion(costume_manager.play_motion_id_);
			main_.change_character_.PlayMotion( costume_manager.character_id ,  motion);
		}
		//目の動き
		Vector2 EyeDelta = new Vector2(costume_manager.param_.eye_delta_x_ , costume_manager.param_.eye_delta_y_);
		Vector3 target_pos = new Vector3(costume_manager.param_.target_x_ , costume_manager.param_.target_y_ , costume_manager.param_.target_z_);
		main_.change_character_.SetEyeDelta(costume_manager.character_id , costume_manager.param_.angle_h_ , costume_manager.param_.angle_v_ , EyeDelta , target_pos);
		Vector3 local;
		var rot = costume_manager.transform.localEulerAngles;
		local = new Vector3(rot.x , costume_manager.param_.rotation_ , costume_manager.transform.localEulerAngles.z);
		costume_manager.transform.localEulerAngles = local;
	}
	private void OpenWindow(PopupParam param){
		// If a popup is already open, the new parameters are shown only after it has closed,
		// through the close callback.
		popup = GameSystem.instance.popup_system;
		popup.param_ = param;
		if(popup.is_popup_open == true){
			popup.Close(()=>{
				popup.OpenWindow();
			});
		}else{
			popup.OpenWindow();
		}
	}
	private void UpdatePlate(int index){
		// The list is indexed by position here and through FindPlateIndex in SetEditSprite; both
		// reach the same plate while the list is sorted by slot index.
		SetEditSprite(index);
		data_plate_list_[index].UpdateCharaIcon();
		plate_root_.ForceUpdateItem();
	}
	private void UpdateTimeStamp(int index){
		int time = GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index].save_time_;
		data_plate_list_[FindPlateIndex(index)].UpdateTimeStamp(Seven.fromUnixTime(time));
	}
	private void SetEditSprite(int index){
		// Only one plate shows the edit icon: the previous one is switched off before the new one
		// is switched on.
		if(editing_index_ >=0){
			data_plate_list_[FindPlateIndex(editing_index_)].SetEditActive(false);
		}
		data_plate_list_[FindPlateIndex(index)].SetEditActive(true);
		editing_index_ = index;
	}
	/// <summary>
	/// Linear search by plate index; returns -1 when none matches, and callers index the list with
	/// the result, so the slot must have a plate.
	/// </summary>
	private int FindPlateIndex(int index){
		for(int i = 0;i < data_plate_list_.Count;i++){
			if(data_plate_list_[i].index == index)return i;
		}
		return -1;
	}
	/// <summary>
	/// After a save or load this either closes the save window, when it reports first-time mode, or
	/// shows the camera permission error.
	/// </summary>
	private void SetSelectState(){
		if(!is_not_permission_){
			if(save_window_.IsFirstTimeTranslate()){
				save_window_.CloseWindow();
			}
		}else{
			NotPermissionPopup();
		}
	}
	/// <summary>
	/// One-way: once cleared, the flag is never set back to true in this class.
	/// </summary>
	public void SetFirstTimeTanslate(){
		if(first_time_translate_)first_time_translate_ = false;
	}
}
