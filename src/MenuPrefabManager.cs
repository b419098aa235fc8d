/*
 * Creates, tracks and configures menu UI objects by name. CreatePrefab and CreateAsset spawn a
 * copy through the shared pool system under the "Menu" tag and parent it to a serialized anchor.
 * They then rename it, call its MenuPrefabBase.Init and run the optional creation callback. Spawn
 * records every object in prefab_list_, and the setters look objects up there by name to change
 * parent, transform, button group, state controller, name board or UILabel settings. Start caches
 * the text manager and pool system, so spawning and the text setters need it to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPrefabManager : MonoBehaviour, IAnchorHolder
{
	/// <summary>
	/// Returns the tracked list itself, not a copy, so callers see later spawns and removals.
	/// </summary>
	public List<GameObject> prefab_list { get { return prefab_list_; } }
	#region プレハブ生成まわり
	//==============================
	//プレハブ生成用フック
	//==============================
	public void SetCallBack(CreatePrefabCallBack call_back)
	{
		create_call_back_ = call_back;
	}

	//==============================
	//プレハブ生成
	//==============================
	public void CreatePrefab(string path, string name, int anchor)
	{
		// Names act as unique keys: a request whose name is already tracked is ignored, even with
		// another path.
		if (IsExist(name))
		{
			return;
		}

		//ロード
		GameObject prefab = (GameObject)Resources.Load(path);
		SpawnMenuPrefab(prefab, name, anchor);
	}

	public void CreateAsset(GameObject original, string name, int anchor)
	{
		if (IsExist(name))
		{
			return;
		}

		SpawnMenuPrefab(original, name, anchor);
	}

	private void SpawnMenuPrefab(GameObject original, string name, int anchor)
	{
		Anchor anchor_type = (Anchor)anchor;
		// Spawn adds the object to prefab_list_, which IsExist and GetPrefab search.
		Transform child = Spawn("Menu", original.transform, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(), GetAnchor(anchor_type));
		child.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		// The rename is what makes the object findable by name afterwards.
		child.name = name;

		MenuPrefabBase prefab_base = child.GetComponent<MenuPrefabBase>();
		if (prefab_base == null)
		{
			Debug.LogError(" [" + name + " ] It does not have a MenuPrefabBase in prefab.");
		}
		prefab_base.Init();

		// The callback gets the spawned object after Init has run.
		if (create_call_back_ != null)
		{
			create_call_back_(child.gameObject);
		}
	}

	private bool IsExist(string object_name)
	{
		//既に生成済みならpassする
		foreach (GameObject obj in prefab_list_)
		{
			if (obj.gameObject.name == object_name)
			{
				return true;
			}
		}

		return false;
	}

	#endregion

	#region コントロール系
	public Transform Spawn(string in_tag_name, Transform in_body, Vector3 in_position, Quaternion in_quaternion, Transform in_parent)
	{
		// Tracking here and removal in Despawn keep prefab_list_ in step with what is spawned from
		// the pool.
		Transform return_value = pool_system_.Spawn(in_tag_name, in_body, in_position, in_quaternion, in_parent);
		prefab_list_.Add(return_value.gameObject);
		return return_value;
	}

	public void Despawn(string in_tag_name, Transform in_body, float in_time)
	{
		prefab_list_.Remove(in_body.gameObject);
		pool_system_.Despawn(in_tag_name, in_body, in_time);
	}

	//==============================
	//ステートマシン設定
	//==============================
	public void SetStateController(string name, MenuStateController state)
	{
		GameObject obj = GetPrefab(name);

		MenuPrefabBase prefab_base = obj.GetComponent<MenuPrefabBase>();
		prefab_base.SetStateController(state);
	}

	//==============================
	//ネームボード更新
	//==============================
	public void SetNameBoard(string name, string text, int back)
	{
		GameObject obj = GetPrefab(name);

		MenuNameBoard name_board = obj.GetComponent<MenuNameBoard>();
		// Only back == 1 turns the cancel flag on; 0, 2 or any other value gives false.
		bool cancel = back == 1;
		name_board.SetNameBoard(text, cancel);
	}
    //==============================
    //ネームボード更新(名前ボックスのみ。決済ボタンが付いていない)
    //==============================
    public void SetNameBoardNameOnly(string name, string text)
    {
        GameObject obj = GetPrefab(name);

        MenuNameBoard name_board = obj.GetComponent<MenuNameBoard>();
		name_board.SetNameTextNameOnly(text);
    }

	//==============================
	//ネームボード更新(ガイド用。ガイド画面に飛ぶボタンだけが付く版)
	//==============================
	public void SetNameBoardGuidanceId(string name, int id)
	{
		GameObject obj = GetPrefab(name);

		MenuNameBoard name_board = obj.GetComponent<MenuNameBoard>();
		name_board.guidance_id = id;
	}

	//==============================
	//親設定
	//==============================
	public void SetParent(string child_name, string parent_name)
	{
		Transform child = GetPrefab(child_name).transform;
		// The parent is looked up among tracked objects first, then across the active scene with
		// GameObject.Find.
		GameObject parent = GetPrefab(parent_name);

		//なければ
		if (parent == null)
			parent = GameObject.Find(parent_name);
		child.parent = parent.transform;
	}

	//==============================
	//座標設定
	//==============================
	public void SetPosition(string name, float x, float y, float z)
	{
		Transform prefab = GetPrefab(name).transform;
		prefab.localPosition = new Vector3(x, y, z);
	}

	//==============================
	//スケール設定
	//==============================
	public void SetScale(string name, float x, float y, float z)
	{
		Transform prefab = GetPrefab(name).transform;
		prefab.localScale = new Vector3(x, y, z);
	}

    //==============================
    //ボタングループ設定
    //==============================
    public void SetButtonGroup(string name, int group)
    {
        MenuPrefabBase prefab = GetPrefab(name).GetComponent<MenuPrefabBase>();
        prefab.SetButtonGroup((ButtonState)group);
    }
	//==============================
	//フォント設定
	//==============================
	public void SetFont(string name, int font, string text, int size, int depth)
	{
		UILabel uiLabel = GetPrefab(name).GetComponent<UILabel>();
		uiLabel.fontSize = size;
		uiLabel.depth = depth;
		// text is a key into TextManager; the label gets both the text and the bitmap font stored
		// under it.
		TextManager.TextData text_data = text_manager_.GetTextData(text);
		uiLabel.text = text_data.text;
		uiLabel.bitmapFont = text_data.font_;
	}

	public void SetFontText(string name, string text)
	{
		UILabel uiLabel = GetPrefab(name).GetComponent<UILabel>();
		TextManager.TextData text_data = text_manager_.GetTextData(text);
		// Unlike SetFont, a key with no text data leaves the label as it was.
		if (text_data != null)
		{
			uiLabel.text = text_data.text;
			uiLabel.bitmapFont = text_data.font_;
		}
	}

	public void SetFontColor(string name, float r, float g, float b)
	{
		UILabel uiLabel = GetPrefab(name).GetComponent<UILabel>();
		// Channels come in on a 0 to 255 scale; e.g. (255, 128, 0) becomes about (1, 0.50, 0), and
		// alpha is 1.
		uiLabel.color = new Color(r / 255, g / 255, b / 255);
	}

	public void SetFontDepth(string name, int depth)
	{
		UILabel uiLabel = GetPrefab(name).GetComponent<UILabel>();
		uiLabel.depth = depth;
	}

	public void SetFontSize(string name, int size)
	{
		UILabel uiLabel = GetPrefab(name).GetComponent<UILabel>();
		uiLabel.fontSize = size;
	}
	//==============================
	//プレハブ破棄
	//==============================
	public void DeletePrefab(string name)
	{
		GameObject prefab = GetPrefab(name);
		if (prefab != null)
		{
			// Unknown names are skipped after GetPrefab's warning; a delay of 0 is passed to the
			// pool.
			Despawn("Menu", prefab.transform, 0.0f);
		}
	}

	//==============================
	//配置済みプレハブの取得
	//==============================
	public GameObject GetPrefab(string name)
	{
		// Returns the first tracked object with that name, or null with a warning.
		foreach (GameObject obj in prefab_list_)
		{
			if (obj.name == name)
			{
				return obj;
			}
		}

		Debug.LogWarning("Prefab [" + name + "] was not found!");
		return null;
	}

	public Transform GetAnchor(Anchor anchor)
	{
		// The enum value indexes the serialized anchors_ array, so Anchor's order must match the
		// array set in the Inspector.
		return anchors_[(int)anchor];
	}
	#endregion

	private CreatePrefabCallBack create_call_back_;
	private List<GameObject> prefab_list_ = new List<GameObject>();
	[SerializeField]
	private Transform[] anchors_;
	private TextManager text_manager_;
	private PoolSystem pool_system_;

	private void Start()
	{
		text_manager_ = GameSystem.instance.text_manager;
		pool_system_ = GameSystem.instance.pool_system;
	}
}
