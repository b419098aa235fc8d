/*
 * Abstract controller that spawns a MenuSelectWindow and fills it with the user's weapon or
 * costume instance ids, and also builds a row of tabs above it. CreateWindow must run first,
 * because it sets data_system_ and window_, which the other methods use. SetWindowItem then picks
 * the list and icon prefab for the mode, and ResetWindowItem repeats it for the stored mode. Tabs
 * are spawned into the window and placed from left to right by their order, and SetTabActive
 * highlights one of them by index.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class MenuSelectWindowController : MonoBehaviour 
{
	/// <summary>ウィンドウ</summary>
	protected MenuSelectWindow window_;
	
	///	<summary>データの参照</summary>
	protected DataSystem data_system_;
	
	///	<summary>ウィンドウの状況</summary>
	protected SelectWindowMode window_mode_;
	
	/// <summary>タブごとの間隔</summary>
	[SerializeField]
	protected float tab_space_;
	
	/// <summary>武器アイコンのプレハブ化</summary>
	[SerializeField]
	protected Transform weapon_icon_prefab_;
	
	/// <summary>コスチュームアイコンのプレハブ化</summary>
	[SerializeField]
	protected Transform costume_icon_prefab_;
	
	/// <summary>ウィンドウ本体のプレハブ化</summary>
	[SerializeField]
	protected Transform window_prefab_;
	
	/// <summary>タブ本体のプレハブ化</summary>
	[SerializeField]
	protected Transform tab_prefab_;
	
	/// <summary>表示リストの作成(必ずしてね・・・・・)</summary>
	/// <param name="mode">ウィンドウのモード</param>
	public virtual void SetWindowItem(SelectWindowMode mode)
	{
		// The user's weapons in weapon mode, else the costumes, by instance id.
		window_mode_ = mode;
		bool is_weapon = mode == SelectWindowMode.Weapon;
		List<int> item_list = new List<int>();
		// Instance ids are cast to int to fit the window's int id list.
		foreach(UserEquipParam equip in is_weapon ? data_system_.user_param.weapon_list : data_system_.user_param.costume_list)
		{
			item_list.Add((int)equip.instance_id);
		}
		window_.Init(is_weapon ? weapon_icon_prefab_ : costume_icon_prefab_, item_list);
	}
	
	/// <summary>生成したタブのリスト</summary>
	protected List<MenuSelectTabButton> tub_list_ = new List<MenuSelectTabButton>();
	
	/// <summary>タブの位置調整</summary>
	[SerializeField]
	protected Vector2 tab_pos_ = new Vector2();

	///	<summary>選んだ装備の保持ウィンドウ</summary>
	public virtual void CreateWindow(SelectUnitCallBack icon_call_back = null)
	{
		data_system_ = GameSystem.instance.data_system;
		// The window is pooled under this object and placed 430 units below it.
		Transform window_transform = GameSystem.instance.pool_system.Spawn("Menu", window_prefab_, Vector3.zero, Quaternion.identity, transform);
		window_transform.localScale = Vector3.one;
		window_transform.localPosition = new Vector3(0.0f, -430.0f, 0.0f);
		ClearFilter ();
		window_ = window_transform.GetComponent<MenuSelectWindow>();
		window_.icon_call_back_ = icon_call_back;
	}

	/// <summary>ウィンドウアイテムの再取得</summary>
	public void ResetWindowItem()
	{
		// The modes are distinct, so at most one of these sounds plays; any other mode just
		// reloads silently.
		if(window_mode_ == SelectWindowMode.Weapon)
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0001");
		}

		if(window_mode_ == SelectWindowMode.Costume)
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0001");
		}

		SetWindowItem(window_mode_);
	}
	
	/// <summary>アイコンの設置場所の設定</summary>
	/// <param name="pos">設定値</param>
	public void SetIconPos(Vector2 pos)
	{
		window_.SetIconPos(pos);
	}
	
	/// <summary>アイテムデータの取得</summary>
	/// <returns>アイテムのデータ</returns>
	public List<MenuIconBase> GetIconList()
	{
		return window_.GetIconList();
	}
	
	/// <summary>ボタンの生成</summary>
	/// <param name="call_back">ボタンを押したときの情報</param>
	/// <param name="text_key">テキストのキー</param>
	public MenuSelectTabButton CreateTab(System.Action call_back, string text_key, string sprite_name)
	{
		Transform button_transform = GameSystem.instance.pool_system.Spawn("Menu", tab_prefab_, Vector3.zero, Quaternion.identity, window_.transform);
		MenuSelectTabButton button_script = button_transform.GetComponent<MenuSelectTabButton>();
		button_script.Init(call_back, text_key);
		
		// sprite_name must contain an underscore and be at least 14 characters long. The derived
		// name is its first 14 characters, then "black", then everything from the last underscore
		// on. For a name whose last "_" is at index 17, that is characters 0–13, then "black",
		// then characters 17 to the end.
		int sprite_num_digit = sprite_name.LastIndexOf("_");
		string off_sprite_name = sprite_name.Substring(0, 14) + "black" + sprite_name.Substring(sprite_num_digit, sprite_name.Length - sprite_num_digit);
		
		// The given sprite becomes the inactive look and the derived "black" name is used while
		// the tab is active.
		button_script.SetSprite(sprite_name, off_sprite_name);
		
		UISprite sprite = button_script.GetComponent<UISprite>();
		sprite.width = 131;
		
		BoxCollider collider = button_script.GetComponent<BoxCollider>();
		collider.size = new Vector3(130.0f, 100.0f, 0.0f);
		
		button_transform.localScale = Vector3.one;
		// Tabs are placed by their order. With tab_pos_.x = -200 and tab_space_ = 130, the third
		// tab (two already in the list) lands at x = 60.
		button_transform.localPosition = new Vector3(tab_pos_.x + tub_list_.Count * (tab_space_), tab_pos_.y, 0.0f);
		
		tub_list_.Add(button_script);
		return button_script;
	}
	
	/// <summary>Tabの有効化</summary>
	/// <param name="index">有効化したいボタンのIndex</param>
	public void SetTabActive(int index)
	{
		// An index outside the list leaves every tab inactive.
		int i = 0;
		foreach(MenuSelectTabButton button_script in tub_list_)
		{
			if(i == index)
			{
				button_script.SetTabActive(true);
			}
			else
			{
				button_script.SetTabActive(false);
			}
			++i;
		}
	}
	
	/// <summary>アイコンのリセット</summary>
	public void ResetIcon()
	{
		window_.ResetIcon();
	}
	
	///	<summary>アイコンの再読み込み</summary>
	public void ReloadIcon()
	{
		window_.ReloadIcon();
	}
	
	/// <summary>ソートの作成(入っているだけで何の処理もしていない・・・)</summary>
	public void PushSort()
	{		
	}
	
	/// <summary>フィルター作成処理</summary>
	public void PushFilter()
	{
		if(window_mode_ == SelectWindowMode.Weapon)
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0001");
		}

		if(window_mode_ == SelectWindowMode.Costume)
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0001");
		}
	}
	
	/// <summary>フィルター等のリセット</summary>
	public void ClearFilter()
	{
	}
	
	/// <summary>装備状況の切り替え</summary>
	public void SetIconEquip(List<PartyMemoriaData> in_data)
	{
		// Every icon in the window must be a MenuEquipIconBase, because the foreach casts each
		// one. An icon is marked equipped when any party entry holds it in the slot of its kind,
		// and the inner loop stops at the first match.
		foreach(MenuEquipIconBase equip in window_.GetIconList())
		{
			equip.SetEquip(false);
			foreach(PartyMemoriaData data in in_data)
			{
				if(equip.GetEquipData().instance_id == data.weapon_.instance_id && equip.GetEquipData().kind_ == MemoriaKind.Weapon)
				{
					equip.SetEquip(true);
					break;
				}
				
				if(equip.GetEquipData().instance_id == data.costume_.instance_id && equip.GetEquipData().kind_ == MemoriaKind.Costume)
				{
					equip.SetEquip(true);
					break;
				}
			}
		}
	}

	///	<summary>ウィンドウの親設定</summary>
	///	<param name="parent">変更先の親</param>
	public void SetWindowParent (Transform parent)
	{
		// Moves the window under the new parent and then shifts the parent itself to y = -510.
		window_.transform.parent = parent;
		parent.localPosition = new Vector3 (0.0f, -510.0f, 0.0f);
	}
}
