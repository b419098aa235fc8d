/*
 * Keeps four ViewModeCostumeManager slots, built in Start, and shows up to four characters in
 * them. chara_active_dictionary_ records which character ids are on screen, and
 * select_character_index tracks the chosen slot. MakeChara reserves an id and starts
 * CreateCharacter. That coroutine claims the first free slot, waits for loading, aims the
 * character at the main camera and selects it. DeleteChara frees a slot and moves the selection to
 * a neighboring active one. A tap on a model, or SetActiveByCharaId, changes the selection, raises
 * OnChangeSelectCharacterCallback and updates the arrange window. LateUpdate keeps
 * sprite_target_tf_ over the selected character's head.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ViewModeCharacterManager : MonoBehaviour
{

	[SerializeField]
	private Camera ui_camera_;

	[SerializeField]
	private Camera main_camera_;

	[SerializeField]
	private Transform main_camera_tf_;

	[SerializeField]
	private Transform sprite_target_tf_;

	[SerializeField]
	private MapTouchSystemManager tapSystem;

	private UserParam user_data_param_;

	private CharacterViewMain main_;

	[SerializeField]
	private float chara_distance_ = 1f;

	/// <summary>
	/// Filled in Start with one entry per owned character id. MakeChara indexes it directly, so an
	/// id missing here throws KeyNotFoundException.
	/// </summary>
	public Dictionary<int,bool> chara_active_dictionary_ = new Dictionary<int, bool>();

	/// <summary>
	/// Maps each slot's GameObject to its manager so that a tapped object can be resolved to a
	/// slot.
	/// </summary>
	Dictionary<GameObject,ViewModeCostumeManager> chara_model_dictionary_ = new Dictionary<GameObject, ViewModeCostumeManager>();

	/// <summary>
	/// Always four slots after Start, and each slot's index field equals its position in this list.
	/// </summary>
	List<ViewModeCostumeManager> chara_list_ = new List<ViewModeCostumeManager>();

	int select_character_index;

	bool fixed_eyes = true;
	/// <summary>
	/// total_count is the number of active slots, capped at 4 by MakeChara. next_create_index is
	/// the first inactive slot.
	/// </summary>
	int total_count;
	int next_create_index;

	public event System.Action OnChangeSelectCharacterCallback;
	public System.Action<ViewModeCostumeManager> make_chara_call_back_;
	public int select_character_id{
		get{return chara_list_[select_character_index].character_id;}
	}

	public int total_count_{
		get{return total_count;}
	}
	/// <summary>
	/// The setter applies the value only to the selected character. SetFixedEyesAll applies it to
	/// every slot.
	/// </summary>
	public bool is_fixed_eyes{
		get {return fixed_eyes;}
		set {
			fixed_eyes = value;
			chara_list_[select_character_index].bFixEyes = fixed_eyes;
		}
	}

	public void SetFixedEyesAll(bool in_fixed_eyes ){
		fixed_eyes = in_fixed_eyes;

		for(int i = 0; i < chara_list_.Count; ++i)
		{
			chara_list_[i].bFixEyes = fixed_eyes;
		}

	}

	public List<ViewModeCostumeManager> GetList()
	{
		return chara_list_;
	}

	public void SetPicture(){
		sprite_target_tf_.gameObject.SetActive (false);
	}
	/// <summary>
	/// The head marker appears only when at least two characters are shown.
	/// </summary>
	public void SetNormal(){
		if (total_count > 1) {
			sprite_target_tf_.gameObject.SetActive (true);
		} else {
			sprite_target_tf_.gameObject.SetActive (false);
		}
	}

	public void PlayMotion(int character_id , DictionaryViewModeMotion motion_dictionary)
	{
		GetViewModeCostumeManager (character_id).PlayMotion (motion_dictionary);
	}
	public void PlayFacialMotion(int character_id , ResourcesViewModeFacialMotion motion_dictionary)
	{
		GetViewModeCostumeManager (character_id).PlayFacialMotion (motion_dictionary);
	}
	public void SetEyeDelta(int character_id , int angle_h_, int angle_v_, Vector2 eye_delta, Vector3 target_pos)
	{
		GetViewModeCostumeManager (character_id).SetEyeDelta (angle_h_,angle_v_, eye_delta, target_pos);
	}

	public int GetPlayMotionId ( int character_id) 
	{
		return GetViewModeCostumeManager (character_id).play_motion_id_;
	}
	public int GetPlayFacialMotionId ( int character_id) 
	{
		return GetViewModeCostumeManager (character_id).play_facial_id_;
	}
	/// <summary>
	/// Lifts the selected character's position by 1.45 to about head height. It maps that point
	/// through the main camera's viewport into the UI camera's world, so the marker follows the
	/// head after this frame's movement.
	/// </summary>
	private void  LateUpdate()
	{
		Vector3 chara_head_pos = GetViewModeCostumeManager(select_character_id).transform.position + new Vector3(0,1.45f,0);
		Vector3 ui_pos = main_camera_.WorldToViewportPoint(chara_head_pos);
		Vector3 point = ui_camera_.ViewportToWorldPoint(ui_pos);
		sprite_target_tf_.position = point;
	}

	//	キャラを作成
	public void MakeChara (int character_id ,int x = 0, int z = 0, System.Action<ViewModeCostumeManager> call_back = null)
	{	
		// Wraps the grid position in a param object with default pose values.
		ViewMakeCharaParam param = new ViewMakeCharaParam ();
		param.x = x;
		param.z = z;

		MakeChara (character_id, param, call_back);
	}

	//	キャラを作成(パラメータ入りver
	public void MakeChara (int character_id ,ViewMakeCharaParam in_param, System.Action<ViewModeCostumeManager> call_back = null)
	{	
		// The id is marked active before the coroutine starts, so a second call for the same id
		// during loading is rejected. SetNormal already sees the new count, because
		// CreateCharacter runs up to its first yield, which is past total_count++.
		if (total_count >= 4)return;
		if (chara_active_dictionary_[character_id])return;
		chara_active_dictionary_[character_id] = true;
		StartCoroutine(CreateCharacter(character_id,in_param, call_back));
		SetNormal ();
	}

	//	キャラを消す
	public void DeleteChara (int character_id)
	{
		// If no slot holds the id, the method only restores the button state and returns.
		if (total_count > 0)
		{
			ViewModeCostumeManager vcm = GetViewModeCostumeManager(character_id);
			if (vcm == null) 
			{
				GameSystem.instance.button_system.state = ButtonState.All;
				return;
			}
			chara_active_dictionary_ [character_id] = false;
			vcm.Reset ();
			vcm.active = false;

			// When the deleted slot was selected, the selection moves to the nearest active slot
			// below it, or else the first active slot above. For example, with slots 0 and 2
			// active and 0 deleted, the search goes to -1, then 1 (inactive), then 2. With no
			// active slot left, the index runs to 4, and the reset below sets it to 0.
			if (select_character_index >= 0 && chara_list_ [select_character_index] == vcm) {
				select_character_index--;
				while (select_character_index >= 0 && !chara_list_ [select_character_index].active) {
					select_character_index--;
				}
				if (select_character_index < 0) {
					select_character_index++;
					while (chara_list_.Count > select_character_index && !chara_list_ [select_character_index].active) {
						select_character_index++;
					}
				}
			}

			total_count--;

			if (select_character_index >= 0 && total_count > 0) {
				chara_list_ [select_character_index].bFixEyes = fixed_eyes;
			} else {
				select_character_index = 0;
			}

			if (total_count <= 1) {
				sprite_target_tf_.gameObject.SetActive (false);
			}
			// The model is despawned only after the selection has left this slot.
			vcm.CharacterDespawn ();
			GameSystem.instance.button_system.state = ButtonState.All;
		}
		SetNextCreatIndex ();
	}

	/// <summary>
	/// The callback is stored on the slot and invoked by its ChangeCostume once the reload
	/// finishes.
	/// </summary>
	public void ChangeCos(int character_id ,System.Action call_back = null)
	{
		GetViewModeCostumeManager (character_id).call_back_ = call_back;
		StartCoroutine(GetViewModeCostumeManager(character_id).load());
	}

	public void LocateChara (int character_id, int x, int z)
	{
		ViewModeCostumeManager vcm = GetViewModeCostumeManager (character_id);
		if(vcm != null) {
			vcm.cacheedTranform.localPosition = GetPos (x, z);
		}
	}

	//キャラの回転角度を取得
	public float GetRotateAngle(int character_id)
	{
		return GetViewModeCostumeManager (character_id).GetAngle;
	}
	//キャラを左回転
	public void RotateLeft (int character_id,float angle = 45f)
	{
		GetViewModeCostumeManager (character_id).RotateLeft (angle);
	}

	//キャラを右回転
	public void RotateRight (int character_id,float angle  = 45f)
	{
		GetViewModeCostumeManager (character_id).RotateRight (angle);
	}

	public void SetCurrentChara(int character_id)
	{
	}
//	すべてをタッチした時
	public void OnClickAll (){

	}

	/// <summary>
	/// Fixed eyes are turned off on the current selection before the tapped object is checked. A
	/// tap that hits no model therefore leaves the current character with eyes unfixed.
	/// </summary>
	void OnClickBody(GameObject tap_object)
	{
		chara_list_[select_character_index].bFixEyes = false;
		if (chara_model_dictionary_.ContainsKey (tap_object)) {
			ViewModeCostumeManager vcm = chara_model_dictionary_ [tap_object];
			select_character_index = vcm.index;
			if (OnChangeSelectCharacterCallback != null) {
				OnChangeSelectCharacterCallback ();
			}
			chara_list_[select_character_index].bFixEyes = fixed_eyes;

			if (main_.arrange_window != null) {
				main_.arrange_window.ChangeBoardActive (chara_list_[select_character_index].character_id);
			}
		}
	}

	/// <summary>
	/// Makes the same selection change as OnClickBody, but finds the slot by character id instead
	/// of by tapped object.
	/// </summary>
	public void SetActiveByCharaId (int character_id)
	{
		chara_list_[select_character_index].bFixEyes = false;
			ViewModeCostumeManager vcm = GetViewModeCostumeManager (character_id);
				select_character_index = vcm.index;
				if (OnChangeSelectCharacterCallback != null) {
					OnChangeSelectCharacterCallback ();
				}
		chara_list_[select_character_index].bFixEyes = fixed_eyes;
				main_.arrange_window.ChangeBoardActive (chara_list_[select_character_index].character_id);
	}

	/// <summary>
	/// Finds the CharacterViewMain object by name and registers this manager on it. Each owned
	/// character id is marked inactive. Four empty slots are then created under this transform.
	/// </summary>
	void Start(){
		main_ = GameObject.Find ("CharacterViewMain").GetComponent<CharacterViewMain> ();

		main_.mode_character_manager = this; 

		user_data_param_ = GameSystem.instance.data_system.user_param;

		chara_active_dictionary_.Clear ();
		foreach(UserCharacterParam param in user_data_param_.character_param){
			chara_active_dictionary_.Add (param.character_id, false);
			}
		GameSystem.instance.pool_system.CreateTag ("CharacterView");

		tapSystem.OnTapGameObject += OnClickBody;
		tapSystem.OnTap += OnClickAll;
		sprite_target_tf_.localPosition = Vector3.zero;
		for (int i = 0; i < 4; ++i) {
			ViewModeCostumeManager vcm = (new GameObject()).AddComponent<ViewModeCostumeManager>() ;

			chara_list_.Add(	vcm);
			chara_model_dictionary_.Add (vcm.gameObject, vcm);
			vcm.cacheedTranform.parent = transform;
			vcm.cacheedTranform.localEulerAngles = Vector3.zero;
			vcm.index = i;
			vcm.name = "model_" + i.ToString ("D2");
			vcm.active = false;
			}
		Utility.SetLayerAllChildren (transform, LayerMask.NameToLayer("Character"));
		}

	/// <summary>
	/// If every slot is active, next_create_index keeps its old value. MakeChara's cap of four
	/// keeps CreateCharacter from running in that state.
	/// </summary>
	void SetNextCreatIndex()
	{
		for (int i = 0; i < chara_list_.Count; ++i) {
			if (!chara_list_ [i].active) {
				next_create_index = i;
				return;
			}
		}
	}

	/// <summary>
	/// The slot is claimed and counted before loading starts, so calls made during loading already
	/// see it as taken. Once loaded, the previous selection's fixed eyes are turned off, and the
	/// new slot becomes selected with the current fixed_eyes value.
	/// </summary>
	IEnumerator CreateCharacter (int character_id ,ViewMakeCharaParam in_param, System.Action<ViewModeCostumeManager> call_back = null)
	{
		ViewModeCostumeManager vcm = chara_list_[next_create_index];
		vcm.active = true;
		SetNextCreatIndex();
		total_count++;

		vcm.cacheedTranform.localPosition = GetPos (in_param.x, in_param.z);

		StartCoroutine (vcm.loadCoroutine (character_id));

		while (!vcm.is_load) {
			yield return null;
		}

//		キャラのビュー時の目線
		vcm.lock_target = main_camera_tf_;

		if (select_character_index >= 0)
		{
			chara_list_ [select_character_index].bFixEyes = false;
		}
		select_character_index = vcm.index;
		chara_list_ [select_character_index].bFixEyes = fixed_eyes;
		vcm.play_facial_id_ = in_param.play_facial_id_;
		vcm.play_motion_id_ = in_param.play_motion_id_;

		vcm.param_ = in_param;
		if (call_back != null) {
			call_back (vcm);
		}
	}

		
	/// <summary>
	/// With d = chara_distance_, x moves the character by -d/2 from 1.5d and z moves it by -d/2.
	/// For example, with d = 1, x = 1 and z = 2 give (1.0, 0, -1.0), and x = 3 gives 0 on the x
	/// axis.
	/// </summary>
	Vector3 GetPos(int x , int z)
	{
		float pos_x = (chara_distance_ / 2f * 3) - x * (chara_distance_ / 2f);
		float pos_z = -z*(chara_distance_ / 2f);
		return new Vector3 (pos_x, 0f, pos_z);
	}

	Vector3 GetPlayerPos(Transform player)
	{
		// Converts the player's screen position under the main camera into the UI camera's world
		// space.
		Vector3 pos = main_camera_.WorldToScreenPoint(player.position);

		pos = ui_camera_.ScreenToWorldPoint(pos);

		return pos;
	}

	//	ポーズをとる処理
	public void ExePose(int character_id)
	{
		UnityEngine.Debug.LogWarning ("ExePose is obsolete!");
	}

	//アタッチするアクセサリーの番号
	public void SetAccessorie (int index)
	{
		UnityEngine.Debug.LogWarning ("SetAccessorie is obsolete!");
	}

	/// <summary>
	/// Returns the first slot whose manager reports this character id, or null when none does.
	/// </summary>
	public ViewModeCostumeManager GetViewModeCostumeManager (int character_id)
	{
		return chara_list_.Find ((item) => {

			return item.character_id == character_id;
		});
	}
}
