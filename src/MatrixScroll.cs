/*
 * Shows a flat list of items as rows in an EndlessScroll. Each scroll line is a template object
 * holding num_element_in_line_ element instances inside a UIGrid, and line_controller_ spawns and
 * recycles copies of that template. Initialize must run first: it builds the template, registers
 * the two callbacks and sets the line range. OnSpawnedItem records each spawned line's elements by
 * instance ID, and OnInitializeLine later turns a line index into item indices and passes each
 * visible element to OnInitializeItem_. Clear destroys the template, so Initialize must run again
 * before the scroll is reused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Common.UI;


public class MatrixScroll<TLine, TElement> : MonoBehaviour
                                            where TLine : MonoBehaviour
											where TElement : MonoBehaviour {
    #region Inspector setting.
    [Header( "以下, プレハブ内参照.")]
	[SerializeField]
	protected EndlessScroll				endless_scroll_;			// スクロールビュー.
    [SerializeField]
    protected EndlessScrollElementController  line_controller_;         // スクロールデータ.
    [SerializeField]
    private   int           num_element_in_line_;   // 一行に表示できるのアイテム数.
    [SerializeField]
    private   Vector3       element_offset_;        // 各要素間の距離.
    [SerializeField]
    private   Vector3       element_distance_;      // 各要素間の距離.
    [SerializeField]
    private   bool          sort_vertical = false;  // ソートを垂直にするか否か(一列の中で).
    #endregion Inspector setting.

    [Header( "以下,リソース参照.")]
    public    TLine         line_prefab_;           // ラインのプレハブ.
    public    TElement      element_prefab_;        // アイテムのプレハブ.
    public    System.Action<TElement, int>  OnInitializeItem_;
    protected Dictionary<int, List<TElement>> elements_in_each_line_ = new Dictionary<int, List<TElement>>();
    
    private   int           num_item_;              // アイテム全体の数.
    public    int           item_count { get { return num_item_; } }

    /// <summary>
    /// The line count is derived from the scroll's last index, so a maxIndex of 4 gives 5 lines.
    /// </summary>
    public    int           line_count { get { return endless_scroll_.maxIndex + 1; } }

    private GameObject CreateLineObject()
    {
        var parent = new GameObject("MatrixLineObject");
        var parent_transform = parent.transform;
        parent_transform.transform.localPosition = new Vector3( 1234567.0f, -12345678.0f );
        if (line_prefab_ != null)
        {
            var line = Instantiate(line_prefab_);
            line.transform.SetParent(parent_transform, false);
        }

        // アイテム設置用グリッド.
        var grid_obj = new GameObject();
		var grid = grid_obj.AddComponent<UIGrid>();
        var grid_transform = grid.transform;
        grid.cellWidth = element_offset_.x;
        grid_transform.SetParent(parent_transform, false);

        // グリッドにアイテムを設置.
        var elements = new List<TElement>();

        for (int index = 0; index < num_element_in_line_; ++index)
        {
		    // Elements are created under the line root first. The next loop appends an index
		    // suffix to each name and moves it into the grid, and OnSpawnedItem relies on that
		    // suffix to restore the order.
		    var element = (TElement)Instantiate( element_prefab_);
            element.transform.SetParent(parent_transform, false);
            elements.Add( element );
		}
	    for (int index = 0; index < elements.Count; ++index)
		    {
            var element = elements[ index ];
			element.name += index.ToString();
            element.transform.SetParent(grid_transform, false);
            // Giving each element its index as a position along the chosen axis sets the grid's
            // initial order before Reposition lays the elements out, with element_offset_.x as the
            // cell width.
            element.transform.localPosition = (sort_vertical) ? (new Vector3( 0.0f, index)) : (new Vector3( index, 0.0f));
		    }
        
        grid.sorting = (sort_vertical) ? UIGrid.Sorting.Vertical : UIGrid.Sorting.Horizontal;
        grid.Reposition();

        // マトリックスの親が UIWidget コンポーネントを
        // 持っていると UIPanel 自体が再配置されてしまうので切り離し.
        var uiwidget = parent_transform.GetComponentInChildren<UIWidget>();
        if (uiwidget != null)
        {
            var panel = new GameObject("DUMMY_PANEL_TO_PREVENT_REPARENTING");
            var uipanel = panel.AddComponent<UIPanel>();
            uipanel.enabled = false;
            panel.layer = uiwidget.gameObject.layer;
            // When a dummy panel is made, it becomes the template's parent, which is why Clear
            // destroys the parent if one exists.
            parent_transform.parent = panel.transform;
        }
		return parent;
	}
	
	public void Initialize( int item_count )
    {
        line_controller_.object_to_spawn_ = CreateLineObject();
        line_controller_.Initialize(OnInitializeLine, OnSpawnedItem, gameObject.GetInstanceID().ToString());
        // The line range runs from 0 to Utility.CountUnit(item_count, num_element_in_line_).
        line_controller_.SetRange( 0, Utility.CountUnit( item_count, num_element_in_line_ ) );
        num_item_ = item_count;
	}

    public void SetRange( int item_count )
    {
        // SetRange changes the counts without rebuilding the template. Elements past the new
        // num_item_ are hidden the next time their line is initialized.
        line_controller_.SetRange( 0, Utility.CountUnit( item_count, num_element_in_line_ ) );
        num_item_ = item_count;
    }

    public void Clear()
    {
        line_controller_.Clear();

        // 親の名前が変わってしまうのでパネルごと再生成.
        var target = line_controller_.object_to_spawn_.transform.parent ?? line_controller_.object_to_spawn_.transform;
        Destroy(target.gameObject);
        line_controller_.object_to_spawn_ = null;
        // The stored lists are keyed by IDs of line objects from the destroyed template, so they
        // are dropped too.
        elements_in_each_line_.Clear();
    }

    public void ForceUpdateItem()
    {
        endless_scroll_.ForceUpdateItem();
    }

    private void OnInitializeLine(GameObject go, int wrap_index, int real_index)
    {
        // 行ごとのインデックスをマトリクスインデックスに変換.
        if (OnInitializeItem_ == null)
        {
            return;
        }

        // Example: with 4 elements per line and real_index 2, the line covers items 8 to 11. If
        // num_item_ is 10, the last two children are deactivated and only items 8 and 9 reach the
        // callback.
        int index = num_element_in_line_ * real_index;
        // The indexer throws if this line was never recorded by OnSpawnedItem, so the spawn
        // callback must run before the line is initialized.
        var children = elements_in_each_line_[go.GetInstanceID()];
        for (int child_index = 0; child_index < children.Count; ++child_index)
        {
            bool activated = index + child_index < num_item_;
            var child = children[child_index];
            child.gameObject.SetActive( activated );
            if (activated)
            {
                OnInitializeItem_(children[child_index], index + child_index);
            }
        }
    }

    void OnSpawnedItem(GameObject go)
    {
        var grid = go.GetComponentInChildren<UIGrid>().transform;
        var children = grid.GetComponentsInChildren<TElement>() as TElement[];
        var list = children.OrderBy( element => element.name ).ToList();
        // A line is recorded only the first time it is seen, so a recycled line keeps its original
        // list.
        if ( !elements_in_each_line_.ContainsKey( go.GetInstanceID()) )
        {
            elements_in_each_line_.Add( go.GetInstanceID(), list );
        }
    }
}
