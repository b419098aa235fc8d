/**
各着せ替えセーブプレートクラス
押したボタンに応じてデータの保存、読み込みを行う
**/

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One save slot entry in the list; index is the slot in view_mode_avatar_save_data that it shows
/// and that its buttons act on.
/// </summary>
public class MenuViewDressUpDataPlate : MonoBehaviour {
	/// <summary>
	/// Set by the plate manager; both receive index minus one, which the manager adds back.
	/// </summary>
	public Action<int> save_button_event_;
	public Action<int> load_button_event_;

	[SerializeField]public GameObject no_data_group_;
	[SerializeField]public GameObject have_data_group_;

	[SerializeField,Space(10)]private LocalizeUILabel load_button_text_;
	[SerializeField]private BoxCollider load_button_collider;
	[SerializeField]private UISprite load_button_sprite_;
	[SerializeField]private Transform load_button_;
	/// <summary>
	/// Records that the load and save positions are exchanged, so swap and reset each take effect
	/// only once.
	/// </summary>
	private bool is_swaped_button_ = false;

	[SerializeField,Space(10)]private LocalizeUILabel save_button_text_;
	[SerializeField]private BoxCollider save_button_collider;
	[SerializeField]private UISprite save_button_sprite_;
	[SerializeField]private Transform save_button_;

	[SerializeField,Space(10)]private ExternalizedUILabel date_text_;
	[SerializeField,Space(10)]private Transform chara_icon_parent_;
	[SerializeField]private Transform spawn_chara_icon_;
	[SerializeField]private ExternalizedUILabel slot_num_text_;
	[SerializeField]private GameObject edit_icon_;
	private List<MenuCommonIcon> icon_list_ = new List<MenuCommonIcon>();
	private int index_	;
	private bool is_editing_;
	public int index { get{return index_;} set{ index_ = value;}}
	public bool is_editing { get{return is_editing_;}set{is_editing_ = value;}}

	/// <summary>
	/// An empty slot shows the no-data group with load disabled and grey; a filled slot enables
	/// both buttons and shows its save time. InitializePlate then overrides this in first-time
	/// mode, and the four character icons are spawned only on the first call.
	/// </summary>
	public void SetPlateParam(MenuViewDressUpDataPlate data,int index,bool first_time_translate){
		if(GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index].save_data.Count == 0){
			no_data_group_.SetActive(true);
			have_data_group_.SetActive(false);
			load_button_sprite_.color = Color.gray;
			load_button_collider.enabled = false;
			save_button_text_.SetText("セーブ");
		}else{
			no_data_group_.SetActive(false);
			have_data_group_.SetActive(true);
			load_button_sprite_.color = Color.white;
			load_button_collider.enabled = true;
			save_button_collider.enabled = true;
			save_button_sprite_.color = Color.white;
			save_button_text_.SetText("セーブ");
			UpdateTimeStamp(Seven.fromUnixTime(GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index].save_time_ ));
		}
		InitializePlate(first_time_translate , index);
		this.index = index;
		// Slot label: index 0 gives "01", while index 9 would give "010".
		slot_num_text_.text = "0" + (index + 1).ToString();
		if(icon_list_.Count <= 0){
			for(int i = 0; i < 4;i++){
				SpawnCharaIcon(i);		//キャラ4人分生成
			}
		}
		UpdateCharaIcon();
	}

	///<summary>
	///キャラアイコンを生成
	///</summary>
	public void SpawnCharaIcon(int index){
		var prefab = GameSystem.instance.pool_system.Spawn("Menu",spawn_chara_icon_,Vector3.zero,Quaternion.identity,chara_icon_parent_.transform);
		// Icons sit 156 units apart, so icon 3 is placed at x 468.
		int SPACE = 156;
		prefab.localPosition = new Vector3(SPACE * index , 0 , 0);
		prefab.localScale = Vector3.one;
		prefab.name = spawn_chara_icon_.name + index;
		icon_list_.Add(prefab.GetComponent<MenuCommonIcon>());
	}

	///<summary>
	///キャラアイコンを再生
	///</summary>
	public void UpdateCharaIcon(){
		var save_list = GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index];
		var save_data = save_list.save_data;
		// Expects at most four saved characters, matching the four spawned icons; icons past the
		// saved count are hidden.
		for(int i = 0; i < save_data.Count;i++){
			icon_list_[i].SetIcon(save_data[i].save_data.character_id,false);
		}
		for(int i = 0;i < 4;++i){
			GameObject obj = icon_list_[i].gameObject;
			if(save_data.Count > i){
				obj.SetActive(true);
			}else{
				obj.SetActive(false);
			}
		}
	}
	///<summary>
	///最終保存タイムを更新
	///</summary>
	public void UpdateTimeStamp(DateTime time){
		// Fields are not padded, so 9:05 shows as "9:5".
		date_text_.text = time.Year + "/" + time.Month + "/" + time.Day + " " + time.Hour + ":" + time.Minute;
	}
	public void PushSaveButton(){
		// Sends index minus one, matching the manager's index + 1 on confirm.
		save_button_event_.Invoke(index - 1);
	}
	public void PushLoadButton(){
		load_button_event_.Invoke(index - 1);
	}
	public void SetEditActive(bool active){
		is_editing_ = active;
		edit_icon_.SetActive(active);
	}

	///<summary>
	///初回のみ	1 slot目のデータがないとき	NEWセーブ	OKボタンの状態を黒くする
	///					1 slot目のデータが作られているとき	セーブ	OKボタンはクリックできる状態にする
	///</summary>
	private void InitializePlate(bool first_time_translate ,int data_inedx){
		// Only in first-time mode: an empty slot offers a new save with load disabled, while a
		// filled slot has saving disabled and greyed.
		if(first_time_translate){
			if(GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[data_inedx].save_data.Count == 0){
				
				save_button_text_.SetText("新規");
				save_button_collider.enabled = true;
				save_button_sprite_.color = Color.white;

				load_button_collider.enabled = false;
				load_button_sprite_.color = Color.gray;
				load_button_text_.SetText("ロード");
			}else{
				save_button_text_.SetText("セーブ");
				save_button_collider.enabled = false;
				save_button_sprite_.color = Color.gray;
			}
		}
	}

	///<summary>
	///プレートボタンの位置を初回のみ入れ替え
	///</summary>
	public void SwapButtonPosition(bool first_time_translate) {
		// Swaps the load and save positions only for an empty slot, in first-time mode, and only
		// if not already swapped.
		if(GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index].save_data.Count == 0){
			if(false == is_swaped_button_){
				if(first_time_translate){
					Vector3 temp = load_button_.localPosition;
					load_button_.localPosition = new Vector3(save_button_.localPosition.x , save_button_.localPosition.y, save_button_.localPosition.z);
					save_button_.localPosition = new Vector3(temp.x , temp.y , temp.z);
					is_swaped_button_ = true;
				}
			}
		}
	}

	///<summary>
	///プレートボタンを元の位置に戻す
	///</summary>
	public void ResetButtonPosition(){
		// Undoes the swap, but only while the slot is still empty.
		if(GameSystem.instance.data_system.user_param.view_mode_avatar_save_data[index].save_data.Count == 0){
			if(true == is_swaped_button_){
				Vector3 temp = load_button_.localPosition;
				load_button_.localPosition = new Vector3(save_button_.localPosition.x , save_button_.localPosition.y, save_button_.localPosition.z);
				save_button_.localPosition = new Vector3(temp.x , temp.y , temp.z);
				is_swaped_button_ = false;
			}
		}
	}
}
