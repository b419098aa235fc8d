/*
 * Mission selection list that shows one plate per story, special event or advent event, depending
 * on main_.mission_type. On each spawn, SetData rebuilds the display numbers newest first, and
 * CreatePlate grows the plate pool for the current kind and aliases the display lists to it. If
 * the kind changed since the last visit, RemovePlate parks every plate and the SetPlate coroutine
 * fills and shows them. Taps go through PushPlate, PushEvent or PushAdvent, which write the
 * selection into main_ and change state, while WaitPlateAniamtion keeps buttons off until the
 * animation and fade-in end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebClient.Struct;
public class MissionSelectStory : MenuPrefabBase {
	//メインSVのグリッドの親
	[SerializeField]
	private Transform story_plate_parent_;
	
	//ストーリーのプレート
	[SerializeField]
	private GameObject story_plate_object_;

	//特別強襲らのプレート
	[SerializeField]
	private GameObject special_plate_object_;

	//スクロールビュー
	[SerializeField]
	private UIScrollView scroll_view_;

	//グリッド
	[SerializeField]
	private UIGrid grid_;

	//まだ開催していないという文字
	[SerializeField]
	private GameObject not_open_object_;

	//プレートをしまう場所
	[SerializeField]
	private Transform out_prefab_trans_;

	//メインクラス
	private MissionMain main_;

	//ストーリーのトランスフォーム
	private List<Transform> story_trans_list_ = new List<Transform>();

	//特別のトランスフォーム
	private List<Transform> special_trans_list_ = new List<Transform>();

	//表示のトランスフォーム
	private List<Transform> disp_trans_list_ = new List<Transform>();

	//ストーリーのプレート
	private List<MissionSelectPlate> story_plate_list_ = new List<MissionSelectPlate>();

	//特別のプレート
	private List<MissionSelectPlate> special_plate_list_ = new List<MissionSelectPlate>();

	//表示のプレート
	private List<MissionSelectPlate> disp_plate_list_ = new List<MissionSelectPlate>();

	//生成する数字の種類
	private List<int> disp_number = new List<int>();

	//表示するプレートごとのストーリーインデックス(イベントとアドベント用)
	private List<int> disp_story_index_ = new List<int>();

	//前回の種類
	private MissionType last_type_ = MissionType.None;

	//コルーチンコントローラー
	private CoroutineManager coroutine_manager_;

	//コルーチンのリスト
	private List<ManagedCoroutine> coroutine_list_ = new List<ManagedCoroutine>();

	//プレートコンポーネントの初期化終わったかどうか
	private bool end_init_ = false;

	//ポップアップ管理
	private PopupSystem popup_system_;

	//スクロール位置を戻すかどうか
	private bool is_reset_row_ = true;

	//開いているリスト
	private List<bool> open_list_ = new List<bool>();

	//プレートのアニメーションを待つコルーチン
	private ManagedCoroutine wait_animation_coroutine_;

	//キャッシュトランスフォーム
	private Transform cached_trans_;

	///<summary>
	///キャッシュトランスフォーム
	///</summary>
	private Transform cached_trans {
		get {
			if(cached_trans_ == null) { cached_trans_ = transform; }
			return cached_trans_;
		}
	}

	//----------UnityFunction----------
	private void Awake() {
		// Needs a root object named MissionMain that carries a MissionMain component.
		main_ = GameObject.Find("/MissionMain").GetComponent<MissionMain>();
		coroutine_manager_ = GameSystem.instance.coroutine_manager;
		popup_system_ = GameSystem.instance.popup_system;
		// A new waiter is started in OnSpawned or after a tap only once the previous one has
		// cleared this field.
		wait_animation_coroutine_ = coroutine_manager_.Run(WaitPlateAniamtion());
	}

	/// <summary>
	/// Order matters: CreatePlate sizes the pool from the disp_number that SetData just built, and
	/// SetPlate runs only when the kind changed, so returning to the same kind keeps the plates as
	/// they were filled.
	/// </summary>
	private void OnSpawned() {
		//登場した時にボタンを止める
		GameSystem.instance.button_system.state = ButtonState.Off;

		ManagedCoroutine start_coroutine = null;

		//背景を変える
		main_.ChangeBackGround("bg_2d_060001", null);

		//データを設定する
		SetData();
		
		//プレートを生成する
		CreatePlate();

		//前回と種類が違う場合はプレートの中身を入れ替える
		if(main_.mission_type != last_type_) {
			// Pooled plates leave the grid hidden here; SetPlate moves the ones it fills back and
			// shows them.
			RemovePlate();
			start_coroutine = coroutine_manager_.Run(SetPlate());
			coroutine_list_.Add(start_coroutine);
		}

		//スクロール位置を戻す
		ResetRow();

		//アニメーション終了待ちコルーチン
		if(wait_animation_coroutine_ == null) { wait_animation_coroutine_ = coroutine_manager_.Run(WaitPlateAniamtion()); }
	}

	/// <summary>
	/// Recording the kind here is what lets the next spawn of the same kind skip the refill.
	/// </summary>
	private void OnDespawned() {
		AllStopCoroutine();

		//前回と同じ種類に
		last_type_ = main_.mission_type;
	}

	//スクロール位置を戻す
	private void ResetRow() {
		// is_reset_row_ is a one-shot skip: the Push handlers clear it to keep the scroll
		// position, and every call here sets it back to true.
		if(is_reset_row_) {
			//このままだとRecalculateBoundsの値がおかしくなるので
			Vector3 temp = cached_trans.localScale;
			cached_trans.localScale = Vector3.one;
			ScrollResetPosition();
			cached_trans.localScale = temp;
		}
		is_reset_row_ = true;
	}

	//----------PublicFunction---------
	///<summary>
	///コルーチンを止める(mission_systemで使う)
	///</summary>
	public void AllStopCoroutine() {
		// Walks backward so RemoveAt does not shift the entries still to visit. The animation
		// waiter is not in this list and keeps running.
		for(int i = coroutine_list_.Count - 1; i >= 0; i--) {
			coroutine_manager_.Stop(coroutine_list_[i]);
			coroutine_list_.RemoveAt(i);
		}
	}

	//----------PrivateFunction----------
	//--------デーtザ作成とプレート生成--------
	///<summary>
	///データを作る
	///</summary>
	private void SetData() {
		DictionaryDataSystem dictionary_data_system_ = GameSystem.instance.data_system.dictionary_data_system;
		DictionaryChapterData chapter_data = null;
		DictionaryStoryData story_data = null;

		//テンポラリー
		List<int> temp_event_list = new List<int>();
		int event_number = 0;

		//作り直し
		disp_number.Clear();
		disp_story_index_.Clear();
		open_list_.Clear();
		
		// Story mode lists every story from the last index down to 0, newest first, and open_list_
		// gets one flag per entry in the same order.
		if(main_.mission_type == MissionType.Story) {
			int count = 0;
			for(int now_number_ = dictionary_data_system_.GetStoryCount() - 1;now_number_ >= 0;now_number_--) {
				//クエストごとのデータ
				chapter_data = dictionary_data_system_.GetChapterDataDictionary(now_number_,1);

				//クエストＩＤからナンバーだけを引っ張ってきて
				disp_number.Add(Seven.ID_Kind.Mission.ReturnResourceNumber(chapter_data.difficulty[0].secsion_list[0].mission_id));
				// count is the position just appended, so disp_number[count] is this pass's
				// number.
				open_list_.Add(CheckOpenStory(disp_number[count]));
				count++;
			}
		}
		else if(main_.mission_type == MissionType.SpecialMission) {
			temp_event_list.Clear();
			for(int now_number_ = main_.mission_system.GetEventStoryCount() - 1;now_number_ >= 0;now_number_--) {
				//イベントごとのデータ
				story_data = main_.mission_system.GetEventStoryDataDictionary(now_number_);
				chapter_data = main_.mission_system.GetEventChapterDataDictionary(story_data.chapter_id[0]);
				event_number = Seven.ID_Kind.Mission.ReturnEventNumber(chapter_data.difficulty[0].secsion_list[0].mission_id);
				// Keeps only the first story met for each event number: with event numbers 3, 3
				// and 2 at indices 2, 1 and 0, it keeps indices 2 and 0, and disp_story_index_
				// records them for SetPlate.
				if(CheckNotSameEvent(event_number,temp_event_list)) {
					disp_number.Add(Seven.ID_Kind.Mission.ReturnResourceNumber(chapter_data.difficulty[0].secsion_list[0].mission_id));
					disp_story_index_.Add(now_number_);
					temp_event_list.Add(event_number);
				}
			}
		}
		else if(main_.mission_type == MissionType.AdventMission) {
			temp_event_list.Clear();
			for(int now_number_ = main_.mission_system.GetAdventStoryCount() - 1;now_number_ >= 0;now_number_--) {
				//イベントごとのデータ
				story_data = main_.mission_system.GetAdventStoryDataDictionary(now_number_);
				chapter_data = main_.mission_system.GetAdventChapterDataDictionary(story_data.chapter_id[0]);
				event_number = Seven.ID_Kind.Mission.ReturnEventNumber(chapter_data.difficulty[0].secsion_list[0].mission_id);
				if(CheckNotSameEvent(event_number,temp_event_list)) {
					disp_number.Add(Seven.ID_Kind.Mission.ReturnResourceNumber(chapter_data.difficulty[0].secsion_list[0].mission_id));
					disp_story_index_.Add(now_number_);
					temp_event_list.Add(event_number);
				}
			}
		}
	}

	///<summary>
	///違うストーリー名かどうかをチェックする
	///</summary>
	private bool CheckNotSameEvent(int now_number,List<int> end_check_list) {
		// Returns true when now_number is absent from the list, including when the list is empty.
		foreach(int check_number in end_check_list) {
			if(now_number == check_number) {
				//同じだった
				return false;
			}
		}
		//違った
		return true;
	}

	///<summary>
	///ストーリー分のプレートを作る
	///</summary>
	private void CreatePlate() {
		Transform temp_trans = null;
		MissionSelectPlate temp_plate = null;
		Transform origin_object;
		int create_count;

		if(main_.mission_type == MissionType.Story) {
			// Only the shortfall is instantiated: with 5 pooled plates and 7 entries, 2 are made.
			// When there are fewer entries than plates the count is negative, the loop does not
			// run and nothing is removed.
			create_count = disp_number.Count - story_plate_list_.Count;
			origin_object = story_plate_object_.transform;
			// The pool list itself is aliased, not copied, so the Add calls below grow
			// story_plate_list_ or special_plate_list_. Event and advent modes share the special
			// pool and prefab.
			disp_plate_list_ = story_plate_list_;
			disp_trans_list_ = story_trans_list_;
		}
		else {
			create_count = disp_number.Count - special_plate_list_.Count;
			origin_object = special_plate_object_.transform;
			disp_plate_list_ = special_plate_list_;
			disp_trans_list_ = special_trans_list_;
		}
		for(int i = 0;i < create_count;i++) {
			temp_trans = (Transform)Instantiate(origin_object);
			temp_trans.parent = story_plate_parent_;
			// Each batch stacks from 0 by cell height; grid_.Reposition lays the plates out again
			// later.
			temp_trans.localPosition = new Vector3(0,-(i * grid_.cellHeight),0);
			temp_trans.localScale = Vector3.one;
			temp_trans.gameObject.SetActive(false);
			temp_plate = temp_trans.GetComponent<MissionSelectPlate>();

			//入れる
			disp_trans_list_.Add(temp_trans);
			disp_plate_list_.Add(temp_plate);
		}
		// The flag is never cleared, so SetPlate waits only until the first CreatePlate has run.
		end_init_ = true;
	}

	///<summary>
	///プレートの中身を入れ替える
	///</summary>
	private IEnumerator SetPlate() {
		not_open_object_.SetActive(false);

		MissionSystem mission_system = GameSystem.instance.data_system.mission_system;

		//プレートコンポーネントの初期化が終わるのを待つ
		while(!end_init_) { yield return null; }
		if(disp_number.Count > 0) {
			//作る数を数える
			int count = 0;

			DictionaryStoryData story =null;
			DictionaryDataSystem system = GameSystem.instance.data_system.dictionary_data_system;
			// i falls while count rises, so in story mode plate count shows story i - 1: with 3
			// stories, plate 0 shows story 2 and plate 2 shows story 0, matching SetData's
			// newest-first order.
			for(int i = disp_number.Count;i > 0;i--) {
				//登場
				disp_trans_list_[count].gameObject.SetActive(true);
				disp_trans_list_[count].parent = story_plate_parent_;
				disp_trans_list_[count].localScale = Vector3.one;

				if(main_.mission_type == MissionType.Story) {
					// Event and advent modes take the story index recorded in SetData, since
					// duplicate events may be dropped there.
					story = system.GetStoryDataDictionary(i-1);
					// Names are zero-padded: story number 7 gives Story07, while event names take
					// four digits, as Event0012.
					disp_trans_list_[count].name = string.Format("Story{0:D2}",Seven.ID_Kind.Mission.ReturnStoryNumber(disp_number[count]));
					disp_plate_list_[count].callBack_tap = PushPlate;
					disp_plate_list_[count].SetData(main_.mission_system.mission_status,disp_number[count],story,open_list_[count]);
				}
				else if(main_.mission_type == MissionType.SpecialMission) {
					story = main_.mission_system.GetEventStoryDataDictionary(disp_story_index_[count]);

					//イベント番号までのフォーマットで
					disp_trans_list_[count].name = string.Format("Event{0:D4}",Seven.ID_Kind.Mission.ReturnEventNumber(disp_number[count]));
					disp_plate_list_[count].callBack_tap = PushEvent;
					disp_plate_list_[count].SetData(main_.mission_system.mission_status,disp_number[count],story,mission_system.get_event_data_time_,main_.mission_system);
				}
				else {
					story = main_.mission_system.GetAdventStoryDataDictionary(disp_story_index_[count]);

					//イベント番号までのフォーマットで
					disp_trans_list_[count].name = string.Format("Advent{0:D4}",Seven.ID_Kind.Mission.ReturnEventNumber(disp_number[count]));
					disp_plate_list_[count].callBack_tap = PushAdvent;
					disp_plate_list_[count].SetData(main_.mission_system.mission_status,disp_number[count],story,mission_system.get_advent_data_time_,main_.mission_system);
				}

				//タイトルを出す
				if(main_.mission_type != MissionType.Story) {
					// Only event and advent plates get the explanation and gradation, taken from
					// the story looked up in the branch above.
					disp_plate_list_[count].SetExplain(disp_number[count]);
					disp_plate_list_[count].SetGradation(story.gradation);
				}

				//カウント増やす
				count++;
			}
			//スクロール位置を戻す
			ResetRow();

			//アセットバンドルを見る
			if(main_.mission_type != last_type_) {

				//全部押して見る
				for(int story_count = 0,i = disp_number.Count - 1;i >= 0;story_count++,i--) {
					// Pairs plates and stories the same way as the fill loop, so each plate loads
					// the asset bundle for the story it shows. last_type_ is written only after
					// this pass, so the check compares against the previous kind.
					if(disp_plate_list_[story_count] != null) {
						if(main_.mission_type == MissionType.Story) {
							story = system.GetStoryDataDictionary(i);
							disp_plate_list_[story_count].SetMainMissionAssetBundle(story);
						}
						else if(main_.mission_type == MissionType.SpecialMission) {
							story = main_.mission_system.GetEventStoryDataDictionary(disp_story_index_[story_count]);
							disp_plate_list_[story_count].SetEventMissionAssetBundle(story);
						}
						else {
							story = main_.mission_system.GetAdventStoryDataDictionary(disp_story_index_[story_count]);
							disp_plate_list_[story_count].SetAdventMissionAssetBundle(story);
						}
					}
				}
			}
		}
		//なかったら
		else {
			// Shown when SetData found no entries; no plate is activated then.
			not_open_object_.SetActive(true);
		}
		last_type_ = main_.mission_type;
	}

	///<summary>
	///プレートをリセットする
	///</summary>
	private void ResetPlate() {
		//ストーリーに
		foreach(MissionSelectPlate plate in story_plate_list_) {
			//入れ替え
			plate.ResetData();
		}
		//特別に
		foreach(MissionSelectPlate plate in special_plate_list_) {
			//入れ替え
			plate.ResetData();
		}
	}

	///<summary>
	///プレートを引き上げる
	///</summary>
	private void RemovePlate() {
		// Resets both pools, then moves every plate under out_prefab_trans_ and hides it, so the
		// previous kind's plates leave the grid before SetPlate refills.
		ResetPlate();

		//プレートをまとめる
		foreach(Transform temp_trans in story_trans_list_) {
			temp_trans.SetParent(out_prefab_trans_);
			temp_trans.gameObject.SetActive(false);
		}
		foreach(Transform temp_trans in special_trans_list_) {
			temp_trans.SetParent(out_prefab_trans_);
			temp_trans.gameObject.SetActive(false);
		}
	}

	///<summary>
	///プレートを押したときの処理
	///</summary>
	public void PushPlate(int id) {
		// An id of -1 moves to the NotOpenStory state. Any other id is read as a mission id whose
		// type and story parts drive the selection.
		if(id == -1) {
			//オフを押したので
			NextState("NotOpenStory");
		}
		else {
			int type =0;
			// select_mission_kind is rewritten only when CheckSameMission returns false; otherwise
			// the earlier kind stays.
			type = Seven.ID_Kind.Mission.ReturnTypeNumber(id);
			main_.select_story_id = Seven.ID_Kind.Mission.ReturnStoryNumber(id);
			
			//前と違うなら
			if(main_.last_select_chapter != main_.select_chapter_id) { main_.select_chapter_id = 0; }

			//前と違うなら入れ替える
			if(!main_.CheckSameMission()) {
				//クエストナンバー
				if(type == 1) { main_.select_mission_kind = 1; }
				//特別強襲
				else if(id == 5) { main_.select_mission_kind = 5; }
				//アドベントミッション
				else if(id == 6) { main_.select_mission_kind = 6; }
			}

			//進んだかどうかのフラグをたたす
			main_.now_select_status = 1;
			main_.next_ = true;
			NextState("SelectMission");

			//アニメーション理終わった待つコルーチン
			if(wait_animation_coroutine_ == null) { wait_animation_coroutine_ = coroutine_manager_.Run(WaitPlateAniamtion()); }
		}

		//スクロール位置を戻さない用にする
		is_reset_row_ = false;
	}

	///<summary>
	///特別強襲用プレートを押したときの処理
	///</summary>
	public void PushEvent(int id) {
		// id goes to GetEventStoryDataDictionary, the lookup SetData drives with story indices.
		// Story, chapter and kind all come from the story's first chapter and that chapter's first
		// mission.
		if(id != -1) {
			//ストーリーID
			DictionaryStoryData story_data = main_.mission_system.GetEventStoryDataDictionary(id);
			DictionaryChapterData chapter_data = main_.mission_system.GetEventChapterDataDictionary(story_data.chapter_id[0]);
			main_.select_story_id = chapter_data.story_id;
			
			//ナンバー系
			main_.select_chapter_id = chapter_data.chapter_id;
			
			//進んだかどうかのフラグをたたす
			main_.now_select_status = 1;
			main_.next_ = true;
			int mission_id = chapter_data.difficulty[0].secsion_list[0].mission_id;
			main_.select_mission_kind = Seven.ID_Kind.Mission.ReturnTypeNumber(mission_id);
			
			//移動する
			NextState("Event");
		}
		//オフを押したので
		else {
			PopupParam param = new PopupParam();
			param.popup_mode_ = PopupMode.Normal;
			param.header_text_key_ = "not_open_window_title";

			//魂を解放しているかどうか
			bool is_get_symbol = GameSystem.instance.data_system.user_param.content_open_status[2] == 0 ? false : true;
			if(!is_get_symbol) {
				//魂がロックされている
				param.popup_text_key_ = "memoria_symbol_locked_mission";
			}
			else {
				//まだ開催していないミッション
				param.popup_text_key_ = "no_open_mission_condition_text";
			}
			// OK only closes the popup; unlike PushAdvent, buttons are not turned off first.
			param.ok_call_back_ = () =>{
				PushOkButton();
			};
			popup_system_.param_ = param;
			popup_system_.OpenWindow();
		}

		//スクロール位置を戻さない用にする
		is_reset_row_ = false;

		//アニメーション理終わった待つコルーチン
		if(wait_animation_coroutine_ == null) { wait_animation_coroutine_ = coroutine_manager_.Run(WaitPlateAniamtion()); }
	}

	///<summary>
	///アドベントミッション用プレートを押したときの処理
	///</summary>
	public void PushAdvent(int id) {
		if(id != -1) {
			//ストーリーID
			DictionaryStoryData story_data = main_.mission_system.GetAdventStoryDataDictionary(id);
			DictionaryChapterData chapter_data = main_.mission_system.GetAdventChapterDataDictionary(story_data.chapter_id[0]);
			main_.select_story_id = chapter_data.story_id;

			//ナンバー系
			main_.select_chapter_id = chapter_data.chapter_id;

			//進んだかどうかのフラグをたたす
			main_.now_select_status = 1;
			main_.next_ = true;
			int mission_id = chapter_data.difficulty[0].secsion_list[0].mission_id;
			main_.select_mission_kind = Seven.ID_Kind.Mission.ReturnTypeNumber(mission_id);

			//移動する
			NextState("Event");
		}
		//オフを押したので
		else {
			//ボタンを止める
			GameSystem.instance.button_system.state = ButtonState.Off;

			//ポップアップ開く
			PopupSystem popup_system_ = GameSystem.instance.popup_system;
			// Buttons were turned off just above; EndNotOpenWindow sets them back to Normal when
			// the popup closes.
			PopupParam param = new PopupParam();
			param = new PopupParam();
			param.popup_mode_ = PopupMode.Normal;
			param.header_text_key_ = "not_open_window_title";
			param.popup_text_key_ = "not_open_story_text";
			param.ok_call_back_ = EndNotOpenWindow;
			popup_system_.param_ = param;
			popup_system_.OpenWindow();

			//SE鳴らす
			GameSystem.instance.sound_ctrl.PlaySE("se_co_0005", false);
		}

		//スクロール位置を戻さない用にする
		is_reset_row_ = false;

		//アニメーション理終わった待つコルーチン
		if(wait_animation_coroutine_ == null) { wait_animation_coroutine_ = coroutine_manager_.Run(WaitPlateAniamtion()); }
	}

	///<summary>
	///開催してませんウィンドウが閉じたときの処理
	///</summary>
	private void EndNotOpenWindow() { GameSystem.instance.popup_system.Close(ChangeButtonState); }

	///<summary>
	///ボタンを止めれるようにする
	///</summary>
	private void ChangeButtonState() { GameSystem.instance.button_system.state = ButtonState.Normal; }
	
	///<summary>
	///OKボタンが押されたとき
	///</summary>
	private void PushOkButton() {
		popup_system_.Close();
	}

	///<summary>
	///選択ナンバーが不正な値だったら始めに戻す
	///</summary>
	private void CheckSelectNumber() {
		// If any one value is negative, all four go back to 0 together.
		if(main_.select_mission_kind < 0 || main_.select_story_id < 0 || main_.select_chapter_id < 0 || main_.select_mission_id < 0) {
			main_.select_mission_kind = 0;
			main_.select_story_id = 0;
			main_.select_chapter_id = 0;
			main_.select_mission_id = 0;
		}
	}

	///<summary>
	///スクロールの位置を戻す
	///</summary>
	private void ScrollResetPosition() {
		grid_.Reposition();			//グリッドの位置を直す
		// In story mode with at least one open entry, PickUpNewMission gets the index after the
		// last closed one: flags true, true, false, true give 3, and no false gives 0.
		scroll_view_.ResetPosition();	//スクロールビューの位置を直す

		//開放済みデータを見る
		if(main_.mission_type == MissionType.Story && open_list_.Count > 0 && open_list_.LastIndexOf(true) >= 0) {
			//すべてオープンしてないといけないチェック
			main_.PickUpNewMission(scroll_view_,grid_,open_list_.LastIndexOf(false) + 1);
		}
	}

	///<summary>
	///アニメーションが終了したらメインの背景を出す
	///</summary>
	private IEnumerator WaitPlateAniamtion() {
		//生成用のミッションクエストＩＤのリセット
		QuestDataSystem quest_system = GameSystem.instance.data_system.quest_data_system;
		if(quest_system.mission_id != 0) { quest_system.mission_id = 0; }

		//ボタン止める
		GameSystem.instance.button_system.state = ButtonState.Off;

		//一フレーム待つ
		yield return null;

		//アニメーションが終わるまで待つ
		while(true) {
			// Polls every frame until the animation under this object's name ends, then waits one
			// more frame.
			if(main_.animation_manager_.IsEndAnimation(name)) { break; }
			else { yield return null; }
		}
		yield return null;

		//コルーチンを空にしてFadeInしてるか見る
		wait_animation_coroutine_ = null;
		// The field is cleared before the optional fade, so a tap during FadeIn can already start
		// a new waiter.
		if(!main_.fade_end_) { yield return StartCoroutine(main_.FadeIn()); }

		//ボタンを動かす
		GameSystem.instance.button_system.state = ButtonState.Normal;
	}

	///<summary>
	///開放しているかどうかをチェックする
	///</summary>
	public bool CheckOpenStory(int story_id) {
		//チェックするキーワードの分解
		int type = Seven.ID_Kind.Mission.ReturnTypeNumber(story_id);
		// Only the type and story parts are compared, so any released id of the same type and
		// story counts, and an empty mission_status gives false.
		int story = Seven.ID_Kind.Mission.ReturnStoryNumber(story_id);
		foreach(ReleaseStatus temp_status in main_.mission_system.mission_status) {
			//開放データの分解
			int temp_type = Seven.ID_Kind.Mission.ReturnTypeNumber(temp_status.released_id);
			int temp_story = Seven.ID_Kind.Mission.ReturnStoryNumber(temp_status.released_id);

			//同じデータだったらtrue
			if(type == temp_type && story == temp_story) { return true; }
		}
		return false;
	}
}
