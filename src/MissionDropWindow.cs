/*
 * Shows a pooled, scrollable popup that lists enemies and their drops for a mission, a set of
 * sections, numbered floors or speedrun groups. Each SetData overload and SetAllEnemyPlate spawns
 * rows under list_parent_: a zero-scale spacer, a header line and then enemy plates, mostly
 * through SetEnemyPlate. Every spawned Transform goes into list_. Each fill then toggles
 * not_open_object_ when nothing is listed and calls Open. Only OnDisable despawns and clears
 * list_, so a new fill starts from an empty list only after the window has been disabled. Plate
 * taps open item or enemy popups that Start creates once through CreateInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using WebClient.Struct;
using System.Collections;

public class MissionDropWindow : PopupBase
{
	/// <summary>
	/// コールバック
	/// </summary>
	public Action<GameObject> callBack_button;

	/// <summary>
	/// UIBaseのPrefab
	/// </summary>
	[SerializeField]
	Transform window_base_;

	/// <summary>
	/// 装備アイテム表示ライン
	/// </summary>
	[SerializeField]
	Transform drop_item_line_;

	/// <summary>
	/// ダミーライン
	/// </summary>
	[SerializeField]
	Transform drop_dummy_line_;

	/// <summary>
	/// ドロップアイテム表示Prefab
	/// </summary>
	[SerializeField]
	GameObject drop_item_prefab_;

	/// <summary>
	/// リストペアレント
	/// </summary>
	[SerializeField]
	Transform list_parent_;

	/// <summary>
	/// UIScrollViewオブジェクト
	/// </summary>
	[SerializeField]
	UIScrollView scroll_view_;

	/// <summary>
	/// グリッド
	/// </summary>
	[SerializeField]
	UIGrid grid_;

	/// <summary>
	/// Section data last fetched by the mission-id SetData overload; it is set to null before each
	/// lookup.
	/// </summary>
	DictionarySectionData mission_info_ = new DictionarySectionData();

	/// <summary>
	/// Enemies the window treats as listed; SetEnemyPlate and the final checks read its Count to
	/// decide whether not_open_object_ stays shown. Some overloads assign a section's own list here
	/// instead of filling it.
	/// </summary>
	List<DictionaryEnemyInfo> enemy_list_ = new List<DictionaryEnemyInfo>();

    /// <summary>
    /// 子供のオブジェクトのList
    /// </summary>
    List<Transform> list_ = new List<Transform>();

    /// <summary>
    /// ウィンドウの横幅
    /// </summary>
    [SerializeField]
    int window_width_;

    /// <summary>
    /// ウィンドウの縦幅
    /// </summary>
    [SerializeField]
    int window_height_;

    /// <summary>
    /// ウィンドウの縦位置
    /// </summary>
    [SerializeField]
    float window_height_position_;

	/// <summary>
	/// Key of the last content shown, shared by mission ids, section indexes and speedrun indexes.
	/// A differing key sets reset_scroll_position so Open scrolls back to the top; -1 means nothing
	/// has been shown yet.
	/// </summary>
	int last_detail_index_ = -1;
	/// <summary>
	/// Once set, stays true until WindowClose clears it, so every Open in between restarts the
	/// scroll reset.
	/// </summary>
	bool reset_scroll_position = false;

	/// <summary>
	/// 破棄したPrefabの親
	/// </summary>
	[SerializeField]
	Transform out_prefab_parent;

	/// <summary>
	/// Notice shown when the listing has no enemies; each fill turns it on or off from an enemy
	/// count.
	/// </summary>
	[SerializeField]
	GameObject not_open_object_;

	[SerializeField]
	ExternalizedUILabel title_label_;

	/// <summary>
	/// Title label used by SetAllEnemyPlate in place of title_label_.
	/// </summary>
	[SerializeField]
	ExternalizedUILabel speedrun_title_label_;

    public override void Open()
    {
		// Lays out the grid before the base open so the rows spawned by the caller are placed.
		grid_.Reposition();
        base.Open();
		if(reset_scroll_position)
		{
			// The reset runs as a coroutine because the open animation keeps changing the view
			// over several frames.
			StartCoroutine(WaitOpen());
		}
    }

	/// <summary>
	/// Resets the scroll view every frame while the open animation plays, then once more after it
	/// ends, so the view settles at the top in its final layout.
	/// </summary>
	IEnumerator WaitOpen()
	{
		while(_animation.isEnd() == false)
		{
			scroll_view_.ResetPosition();
			yield return null;
		}
		scroll_view_.ResetPosition();
	}

	void OnDisable()
	{
        //子供のオブジェクト破棄
        foreach (Transform l in list_)
        {
			// Returns each spawned row to the Menu pool and moves it under out_prefab_parent, out
			// of the list, before list_ is cleared; everything spawned must be in list_ to be
			// returned here.
			GameSystem.instance.pool_system.Despawn("Menu", l, 0);
			l.SetParent(out_prefab_parent);
        }
        list_.Clear();
	}

    public void WindowClose()
    {
		// After this, the next Open resets the scroll only if a later call sees a different key.
		reset_scroll_position = false;
        base.Close(EndClose);
    }

    /// <summary>
    /// BackKey処理
    /// </summary>
    protected override void OnBackKey()
    {
        base.OnBackKey();

        // The back key closes through the same path as the close button, so callBack_button runs
        // when the close ends.
        WindowClose();
    }

    /// <summary>
    /// 終了した時の処理
    /// </summary>
    void EndClose()
    {
        // Runs after the close finishes; callBack_button must be assigned by the opener, since
        // invoking a null delegate throws.
        callBack_button(gameObject);
    }

    void Start()
    {
        PoolSystem pool = GameSystem.instance.pool_system;
        Transform obj = null;
        MenuWindowBase m_base = null;

        //UIBaseの初期化
        obj = pool.Spawn("Menu", window_base_, Vector3.zero, Quaternion.identity);
        obj.parent = transform;
        // The frame is offset 15 units left and placed at the serialized height, then sized to
        // window_width_ by window_height_.
        obj.localPosition = new Vector3(-15, window_height_position_, 0);
        obj.localScale = Vector3.one;
        m_base = obj.GetComponent<MenuWindowBase>();
        m_base.SetSize(window_width_, window_height_);
		// The item and enemy popups must exist before any plate tap, because OpenItemInformation
		// and OpenEnemyInformation use them without a null check.
		CreateInfo();
    }

    /// <summary>
    /// 敵のドロップアイテムデータのセット
	/// 周回おまけ用
    /// </summary>
    public void SetData(DictionarySectionData data, bool need_drop_item)
    {
		normal_title_object_.SetActive(true);
		speedrun_title_object_.SetActive(false);
		PoolSystem pool = GameSystem.instance.pool_system;
        DropItemLine d_l = null;
        Transform obj = null;

		// Hides the notice only when the section has enemies; SetEnemyPlate toggles it again from
		// enemy_list_.
		if(data.enemy_list.Count != 0)
		{
			not_open_object_.SetActive(false);
		}
		else
		{
			not_open_object_.SetActive(true);
		}

        // Zero-scale spacer spawned ahead of each header and tracked in list_ like every other
        // row, so OnDisable despawns it.
        obj = pool.Spawn("Menu", drop_dummy_line_, Vector3.zero, Quaternion.identity);
        obj.parent = list_parent_;
        obj.localPosition = Vector3.zero;
        obj.localScale = Vector3.zero;
        list_.Add(obj);

        //項目名(タイトル)ライン
        obj = pool.Spawn("Menu", drop_item_line_, Vector3.zero, Quaternion.identity);
        obj.parent = list_parent_;
        obj.localPosition = Vector3.zero;
        obj.localScale = Vector3.one;
        d_l = obj.GetComponent<DropItemLine>();
        d_l.SetText(data.name);
        list_.Add(obj);

		// Shares the section's list rather than copying it, so SetEnemyPlate's emptiness check
		// sees this section's enemies.
		enemy_list_ = data.enemy_list;
		SetEnemyPlate(data.enemy_list, need_drop_item);
        Open();
    }


    /// <summary>
    /// 敵のドロップアイテムデータのセット
	/// 全エリア選択時の挙動
    /// </summary>
    public void SetData(List<DictionarySectionData> info_list, int index)
    {
		normal_title_object_.SetActive(true);
		speedrun_title_object_.SetActive(false);
		title_label_.text = GameSystem.instance.text_manager.GetTextData("drop_details").text;
		// A different index from last time makes Open reset the scroll; the same index keeps the
		// current position.
		if(last_detail_index_ != index)
		{
			reset_scroll_position = true;
		}
		last_detail_index_ = index;

        // Gathers every section's enemies into enemy_list_ while spawning each section's block in
        // order, so the check after the loop sees the total.
        enemy_list_.Clear();
		foreach(DictionarySectionData info in info_list)
		{
			foreach(DictionaryEnemyInfo enemy_info in info.enemy_list)
			{
				enemy_list_.Add(enemy_info);
			}
       		SetConnect(info);
		}

		// Final empty check across all sections; it overrides the toggles made inside each
		// SetConnect call.
		ChangeFadeCollider(true);
		not_open_object_.SetActive(true);
		if(enemy_list_.Count > 0)
		{
			not_open_object_.SetActive(false);
		}

        Open();
    }

	/// <summary>
	/// Spawns one section's spacer, a header with the section name and its plates; drop items are
	/// always requested.
	/// </summary>
	void SetConnect(DictionarySectionData info)
	{
        PoolSystem pool = GameSystem.instance.pool_system;
        DropItemLine d_l = null;
        Transform obj = null;

        obj = pool.Spawn("Menu", drop_dummy_line_, Vector3.zero, Quaternion.identity);
        obj.parent = list_parent_;
        obj.localPosition = Vector3.zero;
        obj.localScale = Vector3.zero;
        list_.Add(obj);

        //項目名(タイトル)ライン
        obj = pool.Spawn("Menu", drop_item_line_, Vector3.zero, Quaternion.identity);
        obj.parent = list_parent_;
        obj.localPosition = Vector3.zero;
        obj.localScale = Vector3.one;
        d_l = obj.GetComponent<DropItemLine>();
        d_l.SetText(info.name);
        list_.Add(obj);

		SetEnemyPlate(info.enemy_list, true);
	}

	/// <summary>
	/// クエストのレアリティを取得してデータをセットする
	/// </summary>
	public void SetData(int mission_id, bool need_drop_item = true)
	{
		title_label_.text = GameSystem.instance.text_manager.GetTextData("drop_details").text;
		// Picks the source by the kind read from the id: kind 2 uses
		// GetEventSectionDataDictionary, kind 4 GetAdventSectionDataDictionary and any other kind
		// GetSectionDataDictionary. Every path then fills the window through the section overload,
		// which calls Open.
		int mission_kind = Seven.ID_Kind.Mission.ReturnTypeNumber(mission_id);
       	DataSystem data = GameSystem.instance.data_system;
		mission_info_ = null;
		// A new mission id arms the scroll reset for the Open inside the section overload.
		if(mission_id != last_detail_index_)
		{
			reset_scroll_position = true;
		}
		last_detail_index_ = mission_id;
		switch(mission_kind)
		{
		case 2:
			mission_info_ = data.mission_system.GetEventSectionDataDictionary(mission_id);
			enemy_list_ = mission_info_.enemy_list;
			SetData(mission_info_, need_drop_item);
			break;
		case 4:
			mission_info_ = data.mission_system.GetAdventSectionDataDictionary(mission_id);
			enemy_list_ = mission_info_.enemy_list;
			SetData(mission_info_, need_drop_item);
			break;
		default:
        	mission_info_ = data.dictionary_data_system.GetSectionDataDictionary(mission_id);
			enemy_list_ = mission_info_.enemy_list;
			SetData(mission_info_, need_drop_item);
			break;
		}
	}

    /// <summary>
    /// 敵のドロップアイテムデータのセット
    /// </summary>
	public void SetData(List<EnemyInfo> data, bool need_drop_item = false)
	{
		normal_title_object_.SetActive(true);
		speedrun_title_object_.SetActive(false);
		title_label_.text = GameSystem.instance.text_manager.GetTextData("area_detail").text;
        PoolSystem pool = GameSystem.instance.pool_system;
        DropItemLine d_l = null;
        Transform obj = null;
		// enemy_info is cleared at the start of each floor, so each floor's plate call receives
		// only that floor's enemy.
		List<DictionaryEnemyInfo> enemy_info = new List<DictionaryEnemyInfo>();
		DictionaryEnemyInfo info = new DictionaryEnemyInfo();
		//現在無印をフロア数として扱っているので
		//フロア数を表示することとする --一番触りやすそうだったから(汗
		for(int i = 0; i < data.Count; i++)
		{
			enemy_info.Clear();
			info = new DictionaryEnemyInfo();
			info.enemy_id = data[i].enemy_id;
			info.is_boss = data[i].is_boss;
			enemy_info.Add(info);

			obj = pool.Spawn("Menu", drop_dummy_line_, Vector3.zero, Quaternion.identity);
			obj.parent = list_parent_;
			obj.localPosition = Vector3.zero;
			obj.localScale = Vector3.zero;
			list_.Add(obj);

			//項目名(タイトル)ライン
			obj = pool.Spawn("Menu", drop_item_line_, Vector3.zero, Quaternion.identity);
			obj.parent = list_parent_;
			obj.localPosition = Vector3.zero;
			obj.localScale = Vector3.one;
			d_l = obj.GetComponent<DropItemLine>();
			// Headers are numbered from 1; an input of three enemies gives headers 1, 2 and 3,
			// each followed by that one enemy's plate.
			d_l.SetText(i + 1);
			list_.Add(obj);

			// A one-entry list gives at most one plate, so count is 1 and a spacer pads it. An
			// entry whose is_boss is not 0, 1 or 2 gets neither a plate nor a spacer.
			SetEnemyPlate(enemy_info, need_drop_item);	
		}

		// Runs after every SetEnemyPlate call and overrides its enemy_list_-based toggle with the
		// input's count.
		if(data.Count != 0)
		{
			not_open_object_.SetActive(false);
		}
		else
		{
			not_open_object_.SetActive(true);
		}
		Open();
	}

    /// <summary>
    /// 敵のドロップアイテムデータのセット
    /// ダンジョンも区切る
    /// </summary>
	public void SetData(List<EnemySetListData> data, int floor_number, bool need_drop_item = false)
	{
		normal_title_object_.SetActive(true);
		speedrun_title_object_.SetActive(false);
		title_label_.text = GameSystem.instance.text_manager.GetTextData("enemy_detail").text;
		// Always arms the scroll reset, unlike the overloads that compare an index.
		reset_scroll_position = true;
		WaitConnect(data, floor_number, need_drop_item);
	}

	/// <summary>
	/// Runs synchronously: the enemies of all groups are flattened into one list under a single
	/// header showing floor_number.
	/// </summary>
	void WaitConnect(List<EnemySetListData> data, int floor_number, bool need_drop_item)
	{
        PoolSystem pool = GameSystem.instance.pool_system;
        DropItemLine d_l = null;
        Transform obj = null;
		List<DictionaryEnemyInfo> enemy_info = new List<DictionaryEnemyInfo>();
		DictionaryEnemyInfo info = new DictionaryEnemyInfo();
		//現在無印をフロア数として扱っているので
		//フロア数を表示することとする --一番触りやすそうだったから(汗
		foreach(EnemySetListData list in data)
		{
			foreach(EnemyIdData list_enemy in list.set_list)
			{
				info = new DictionaryEnemyInfo();
				info.enemy_id = list_enemy.enemy_id;
				info.is_boss = list_enemy.is_boss;
				enemy_info.Add(info);
			}
		}

		obj = pool.Spawn("Menu", drop_dummy_line_, Vector3.zero, Quaternion.identity);
		obj.parent = list_parent_;
		obj.localPosition = Vector3.zero;
		obj.localScale = Vector3.zero;
		list_.Add(obj);

		//項目名(タイトル)ライン
		obj = pool.Spawn("Menu", drop_item_line_, Vector3.zero, Quaternion.identity);
		obj.parent = list_parent_;
		obj.localPosition = Vector3.zero;
		obj.localScale = Vector3.one;
		d_l = obj.GetComponent<DropItemLine>();
		d_l.SetText(floor_number);
		list_.Add(obj);

		// SetEnemyPlate keeps only the first boss and at most five plates, so further enemies in
		// the flattened list get no plate.
		SetEnemyPlate(enemy_info, need_drop_item);	

		if(enemy_info.Count != 0)
		{
			not_open_object_.SetActive(false);
		}
		else
		{
			not_open_object_.SetActive(true);
		}
		Open();
	}


    /// <summary>
    /// 敵のアイテムラインの生成
    /// </summary>
	void SetEnemyPlate(List<DictionaryEnemyInfo> info_list, bool need_drop_item)
	{
        PoolSystem pool = GameSystem.instance.pool_system;
        DropItemData d_i = null;
        Transform obj = null;
		int count = 0;
		foreach(DictionaryEnemyInfo enemy_info in info_list)
		{
			if(enemy_info.is_boss == 1 || enemy_info.is_boss == 2)
			{
         		obj = pool.Spawn("Menu", drop_item_prefab_.transform, Vector3.zero, Quaternion.identity);
        		obj.transform.parent = list_parent_;
				list_.Add(obj);
         		obj.localPosition = Vector3.zero;
         		obj.localScale = Vector3.one;
         		d_i = obj.GetComponent<DropItemData>();
          		d_i.SetData(enemy_info, need_drop_item);
				// Taps on a plate's item or enemy icon route back to this window's popups.
				d_i.push_item_icon = OpenItemInformation;
				d_i.push_enemy_icon = OpenEnemyInformation;
				count++;
				break;
			}
		}

		foreach(DictionaryEnemyInfo enemy_info in info_list)
		{
			if(enemy_info.is_boss == 0)
			{
         		obj = pool.Spawn("Menu", drop_item_prefab_.transform, Vector3.zero, Quaternion.identity);
         		obj.parent = list_parent_;
				list_.Add(obj);
         		obj.localPosition = Vector3.zero;
         		obj.localScale = Vector3.one;
         		d_i = obj.GetComponent<DropItemData>();
          		d_i.SetData(enemy_info, need_drop_item);
				d_i.push_item_icon = OpenItemInformation;
				d_i.push_enemy_icon = OpenEnemyInformation;
				count++;
				// count includes the boss plate, so the cap of five is shared by boss and normal
				// plates.
				if(count >= 5)
				{
					break;
				}
			}
		}

		//空白の追加
		if(count % 2 == 1)
		{
        	obj = pool.Spawn("Menu", drop_dummy_line_, Vector3.zero, Quaternion.identity);
        	obj.parent = list_parent_;
			obj.localPosition = Vector3.zero;
			obj.localScale = Vector3.zero;
			list_.Add(obj);
		}
		ChangeFadeCollider(true);
		not_open_object_.SetActive(true);
		// Reads the enemy_list_ field, not info_list, so the result depends on what the caller
		// stored there.
		if(enemy_list_.Count > 0)
		{
			not_open_object_.SetActive(false);
		}
	}

    /// <summary>
    /// 敵のドロップアイテムデータのセット
    /// </summary>
    public void SetAllEnemyPlate(List<DungeonEnemyInfo> info_list, bool need_drop_item, string text, int index, int still = -1)
    {
		// Switches to the speedrun title and picks the remaining-count text by index: index - 1
		// below 20 uses still_remaining_1, below 50 still_remaining_2, below 100
		// still_remaining_3. Index 20 gives 19, kind 1; index 21 gives kind 2; index 101 or more
		// leaves the text empty.
		normal_title_object_.SetActive(false);
		speedrun_title_object_.SetActive(true);
		int kind = 0;
		if(index - 1 < 20)
		{
			kind = 1;
		}
		else if(index - 1 < 50)
		{
			kind = 2;
		}
		else if(index - 1 < 100)
		{
			kind = 3;
		}
		string still_text = string.Empty;
		switch(kind)
		{
			case 1:
				still_text = game_system.text_manager.GetTextData("still_remaining_1").text;
				break;
			case 2:
				still_text = game_system.text_manager.GetTextData("still_remaining_2").text;
				break;
			case 3:
				still_text = game_system.text_manager.GetTextData("still_remaining_3").text;
				break;
			default:
				still_text = string.Empty;
				break;
		}
		// still fills the text's first placeholder; an empty text gives an empty label.
		floor_still_num_.text = string.Format(still_text, still);
		// text is a text-manager key, not display text.
		speedrun_title_label_.text = GameSystem.instance.text_manager.GetTextData(text).text;
		if(last_detail_index_ != index)
		{
			reset_scroll_position = true;
		}
		last_detail_index_ = index;
        PoolSystem pool = GameSystem.instance.pool_system;
        DropItemData d_i = null;
        Transform obj = null;
        DropItemLine d_l = null;
		int count = 0;
		DictionaryEnemyInfo enemy_info = new DictionaryEnemyInfo();
		// This toggle is overridden by the check after the loop.
		if(info_list.Count != 0)
		{
			not_open_object_.SetActive(false);
		}
		else
		{
			not_open_object_.SetActive(true);
		}
		for(int j = 0; j < info_list.Count; j++)
		{
			// enemy_list_ is rebuilt for each group, keeping only entries with a non-zero enemy_id
			// and carrying over their drop lists.
			enemy_list_.Clear();
			count = 0;
			foreach(EnemyInfo info in info_list[j].enemy_list)
			{
				if(info.enemy_id != 0)
				{
					enemy_info = new DictionaryEnemyInfo();
					enemy_info.enemy_id = info.enemy_id;
					enemy_info.is_boss = info.is_boss;
					enemy_info.drop_item_list = info.drop_item_list;
					enemy_list_.Add(enemy_info);
				}
			}

			obj = pool.Spawn("Menu", drop_dummy_line_, Vector3.zero, Quaternion.identity);
			obj.parent = list_parent_;
			obj.localPosition = Vector3.zero;
			obj.localScale = Vector3.zero;
			list_.Add(obj);

			obj = pool.Spawn("Menu", drop_item_line_, Vector3.zero, Quaternion.identity);
			obj.parent = list_parent_;
			obj.localPosition = Vector3.zero;
			obj.localScale = Vector3.one;
			d_l = obj.GetComponent<DropItemLine>();
			// Groups are numbered from 1 in list order.
			d_l.SetText(j + 1);
			list_.Add(obj);

			// Unlike SetEnemyPlate, every kept enemy in the group gets a plate, with no boss
			// ordering and no cap of five.
			foreach(DictionaryEnemyInfo info in enemy_list_)
			{
         		obj = pool.Spawn("Menu", drop_item_prefab_.transform, Vector3.zero, Quaternion.identity);
         		obj.parent = list_parent_;
				list_.Add(obj);
         		obj.localPosition = Vector3.zero;
         		obj.localScale = Vector3.one;
         		d_i = obj.GetComponent<DropItemData>();
          		d_i.SetData(info, need_drop_item);
				d_i.push_item_icon = OpenItemInformation;
				d_i.push_enemy_icon = OpenEnemyInformation;
				count++;
			}
				//空白の追加
			if(count % 2 == 1)
			{
            	obj = pool.Spawn("Menu", drop_dummy_line_, Vector3.zero, Quaternion.identity);
            	obj.parent = list_parent_;
				obj.localPosition = Vector3.zero;
				obj.localScale = Vector3.zero;
				list_.Add(obj);
			}
		}
		ChangeFadeCollider(true);
		not_open_object_.SetActive(true);
		// After the loop enemy_list_ holds only the last group, so this final toggle follows that
		// group's count and overrides the earlier one.
		if(enemy_list_.Count > 0)
		{
			not_open_object_.SetActive(false);
		}
        Open();
    }

	[SerializeField]
	Transform item_information_popup_prefab_;

	[SerializeField]
	Transform enemy_information_popup_prefab_;

	Transform item_information_popup_;
	Transform enemy_information_popup_;

	/// <summary>
	/// Spawns each popup once as a child of this window; later calls reuse the existing instances.
	/// </summary>
	void CreateInfo()
	{
		if(item_information_popup_ == null)
		{
			item_information_popup_ = GameSystem.instance.pool_system.Spawn("Menu", item_information_popup_prefab_, Vector3.zero, Quaternion.identity, transform);
			item_information_popup_.localPosition = Vector3.zero;
			item_information_popup_.localScale    = Vector3.one;
		}
		if(enemy_information_popup_ == null)
		{
			enemy_information_popup_ = GameSystem.instance.pool_system.Spawn("Menu", enemy_information_popup_prefab_, Vector3.zero, Quaternion.identity, transform);
			enemy_information_popup_.localPosition = Vector3.zero;
			enemy_information_popup_.localScale    = Vector3.one;
		}
	}

	public void OpenItemInformation(int item_master_id)
	{
		ItemInformationPopup information = item_information_popup_.GetComponent<ItemInformationPopup>();
		information.Start();
		information.Open(item_master_id);
	}

	public void OpenEnemyInformation(DictionaryEnemyInfo enemy_data, int level)
	{
		CharacterWindowManager information = enemy_information_popup_.GetComponent<CharacterWindowManager>();
		// Only the enemy id and the level from the plate reach the enemy window; the rest of
		// enemy_data is not passed on.
		information.SetWindowData(enemy_data.enemy_id, level);
	}

	[SerializeField]
	GameObject normal_title_object_;

	[SerializeField]
	GameObject speedrun_title_object_;

	/// <summary>
	/// Shows the formatted remaining-count text in the speedrun layout.
	/// </summary>
	[SerializeField]
	UILabel floor_still_num_;
}
