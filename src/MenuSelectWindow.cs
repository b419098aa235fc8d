/*
 * Scrolling window of item icons built on an EndlessScroll that recycles a few pooled icons. Init
 * runs MakeList, CareateIcon and MakeIcon in that order: the id list is copied, the prefab and
 * pool are stored, and then at most seven icons are spawned while the scroll range is set to the
 * full list. When the scroll needs an icon for a list position, it calls OnInitializeItem, which
 * fills that recycled icon with the id at that position. Reset clears the icon scripts and returns
 * every spawned icon to the "Menu" pool.
 */
using UnityEngine;
using System.Collections.Generic;
using Text = UnityEngine.UI.Text;

public class MenuSelectWindow : MonoBehaviour 
{
	/// <summary>プールの参照</summary>
	protected PoolSystem pool_;

	/// <summary>アイコンプレハブ</summary>
	protected Transform icon_prefab_;
	
	/// <summary>アイコンを押したときのコールバック</summary>
	public SelectUnitCallBack icon_call_back_ = null;
	
	/// <summary>ページテキスト</summary>
	[SerializeField]
	protected UILabel page_text_;
	
	/// <summary>実際に入ったオブジェクトのＩＮＤＥＸ</summary>
	public int real_index_ = 0;
	
	/// <summary>アイコンの親</summary>
	[SerializeField]
	protected Transform icon_parent_;
	
	/// <summary>生成するアイコンのリスト</summary>
	protected List<List<int> > icon_id_list_ = new List<List<int>>();

	/// <summary>生成したアイコンのスクリプトリスト</summary>
	protected List<MenuIconBase> icon_list_ = new List<MenuIconBase>();

	/// <summary>ドラッグスクロールビューの参照</summary>
	[SerializeField]
	private Common.UI.EndlessScroll items_root_ = null;
	
	/// <summary>アイコンの間の幅</summary>
	public float icon_space_ = 150.0f;
	
	/// <summary>ウィンドウ背景</summary>
	[SerializeField]
	public GameObject menu_window_base;
	
	/// <summary>名前の文字列</summary>
	[SerializeField]
	protected string object_name_ = "SelectWindowObject_";
	
	/// <summary>生成したアイコンのTransform</summary>
	private List<Transform> spawned_transforms_ = new List<Transform>();
	
	public void Init(Transform prefab, List<int> item_list)
	{
		MakeList(item_list);
		CareateIcon (prefab);
		MakeIcon ();
	}
	
	/// <summary>アイコンの作成</summary>
	/// <param name="prefab">表示させるプレハブ情報</param>
	protected virtual void CareateIcon(Transform prefab)
	{
		Reset ();
		icon_prefab_ = prefab;
		pool_ = GameSystem.instance.pool_system;
	}

	/// <summary>アイコンに指定するリストの作成</summary>
	/// <param name="item_list_">アイコンにするマテリア番号</param>
	public void MakeList(List<int> item_list_)
	{
		//リストの初期化
		icon_id_list_.Clear();
		// Only one page is kept: the ids are copied into a new list at index 0, so later changes
		// to the caller's list do not affect the icons.
		icon_id_list_.Add (new List<int>(item_list_));
	}

	/// <summary>アイコンの作成</summary>
	public virtual void MakeIcon()
	{
		Reset ();
		items_root_.onInitializeItem = OnInitializeItem;
		// Spawns min(count, 7) icons but sets the range to the whole list. For example, 20 ids
		// give 7 pooled icons with minIndex 0 and maxIndex 19, and an empty list gives no icons
		// and maxIndex -1.
		SpawnItems (icon_id_list_[0].Count >= 7 ? 7 : icon_id_list_[0].Count);
		items_root_.SortFromMinIndex();
		items_root_.minIndex = 0;
		items_root_.maxIndex = icon_id_list_[0].Count - 1;
		items_root_.WarpTo( 0 );
	}

	///	<summary>アイコンの更新</summary>
	public void ResetIcon()
	{
		items_root_.ForceUpdateItem();

	}
	
	/// <summary>アイテム配置の設定</summary>
	/// <param name="number_of_items">数</param>
	private void SpawnItems(int number_of_items)
	{
		// Clears earlier icons first, so calling MakeIcon again does not leave stray icons in the
		// pool.
		Reset();
		for(int i = 0; i < number_of_items; ++i)
		{
			Transform go_ = GameSystem.instance.pool_system.Spawn("Menu", icon_prefab_, Vector3.zero, Quaternion.identity, items_root_.transform);
			go_.parent = items_root_.transform;
			go_.localScale = Vector3.one;
			spawned_transforms_.Add( go_ );
			go_.gameObject.SetActive( true );

			icon_list_.Add (go_.GetComponent<MenuIconBase>());
		}
	}
	
	/// <summary>生成したアイテムを破棄</summary>
	private void DespawnItems()
	{
		foreach( Transform t in spawned_transforms_ )
		{
			// Each icon is moved back under this window before it is despawned, so the scroll root
			// no longer holds it.
			t.parent = this.transform;
			GameSystem.instance.pool_system.Despawn("Menu", t, 0.0f);
		}
		
		spawned_transforms_.Clear();
	}

	/// <summary>アイコンの設定</summary>
	/// <param name="go">操作するゲームオブジェクト参照</param>
	/// <param name="wrap_index">Index</param>
	/// <param name="real_index">リストのIndex</param>
	protected virtual void OnInitializeItem(GameObject go, int wrap_index, int real_index)
	{
		// Holds only the index of the icon filled most recently.
		real_index_ = real_index;
		
		MenuIconBase script_ = go.GetComponent<MenuIconBase>();
		
		go.name = icon_prefab_.name + "_" + real_index.ToString();
		
		go.transform.localScale = new Vector3(1f, 1f, 1f);
		// The script sits on the same object, so this deactivates and then reactivates the icon,
		// which runs its disable and enable handlers before it is refilled.
		go.transform.gameObject.SetActive(false);
		script_.gameObject.SetActive(true);
		
		// real_index runs from minIndex to maxIndex, so it always addresses icon_id_list_[0].
		script_.InitIcon (this.icon_id_list_[0][real_index], 0);
		script_.SetEquip ();
		script_.SetOKIcon ();
		script_.SetNewIcon ();
		script_.select_unit_.SetCallBack(this.icon_call_back_);
		script_.SetBoxColliderEnabled(true);
	}

	///	<summary>アイコンの情報更新</summary>
	public void ReloadIcon()
	{
		foreach(MenuIconBase script in icon_list_)
		{
			script.ReloadIcon();
		}
	}

	/// <summary>リセット処理</summary>
	public void Reset()
	{
		icon_list_.Clear();
		DespawnItems();
	}

	/// <summary>自身が保有するアイコンリストの取得</summary>
	/// <returns>アイコンリスト</returns>
	public List<MenuIconBase> GetIconList()
	{
		return this.icon_list_;
	}

	/// <summary>アイコン設置場所の設定</summary>
	/// <param name="pos">場所</param>
	public void SetIconPos(Vector2 pos)
	{
		icon_parent_.localPosition = new Vector3(pos.x, pos.y, 0.0f);
	}

	/// <summary>ソート種類の表示</summary>
	/// <param name="type">ソート</param>
	public void SetIconText( SortType type )
	{
	}
}
