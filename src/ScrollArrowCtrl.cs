/*
 * Shows arrows at the start and end of an NGUI scroll view while more content lies beyond the
 * visible area. Update calls ArrowCheck each frame until the content turns out to overflow, then
 * switches to ArrowUpdate. ArrowUpdate shows each arrow group only while more than half an item's
 * size is hidden on that side.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollArrowCtrl : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> top_arrow_ = null;

    [SerializeField]
    private List<GameObject> bottom_arrow_ = null;

    [SerializeField]
    private UIScrollView scrl_ = null;

    [SerializeField]
    private UIGrid grid_ = null;

    // 矢印を表示するスクロール幅(スクロール値が次のオブジェクトのUIWidgetの高さの半分より大きくなった場合表示させる)
    private float disp_arrow_dist = 0;

    // スクロール可能な距離
    private float moveable_ver_dist = 0;

    private UIWidget item = null;

    private int item_cnt = 0;

    // スクロール可能な領域のサイズ
    private Vector3 scrl_size;

    // 矢印を表示可能か判定するフラグ
    private bool is_disp = false;

	// Use this for initialization
	private void Start ()
    {
        Init();

        Debug.Log(scrl_size);
    }

    public void Init()
    {
        // Counts only active grid children, but the size reference below is the first child,
        // active or not.
        item_cnt = grid_.GetChildList().FindAll((data) => data.gameObject.activeSelf
                            ).Count;

        if(item_cnt>0)
        {
            item = grid_.GetChildList()[0].GetComponent<UIWidget>();
        }

        // Resetting is_disp makes Update measure the content again before any arrow is shown.
        is_disp = false;
        SetObjectsActive(top_arrow_,false);
        SetObjectsActive(bottom_arrow_,false);
	}

    // スクロールした場合更新（矢印の表示・非表示を切り替える）
    private void ArrowUpdate()
    {
        float offset, scroll_value, lower_limit;

        if(scrl_.movement == UIScrollView.Movement.Vertical)
        {
            offset = scrl_.panel.clipOffset.y;
        }
        else
        {
            offset = scrl_.panel.clipOffset.x * -1;
        }

        // scroll_value is how far the content has scrolled past the start, and lower_limit is how
        // much remains past the end. E.g. with 400 scrollable and a threshold of 50, a vertical
        // clip offset of -200 shows both arrows, and -380 leaves only the top one.
        scroll_value = offset * -1;

        lower_limit = moveable_ver_dist + offset;

        SetObjectsActive(top_arrow_, scroll_value > disp_arrow_dist);
        SetObjectsActive(bottom_arrow_, lower_limit > disp_arrow_dist);
    }

    private void SetObjectsActive(List<GameObject> objs, bool active)
    {
        foreach (GameObject obj in objs)
        {
            obj.SetActive(active);
        }
    }

    // コンポーネント初期化後１回だけ矢印表示が必要であるか判定させる
    private void ArrowCheck()
    {
        // Returns until a first child has been found; the threshold is half the item's height or
        // width in integer division, e.g. 101 gives 50.
        if (item == null)
        {
            return;
        }

        // スクロール方向が垂直の場合
        if (scrl_.movement == UIScrollView.Movement.Vertical)
        {
            // スクロール可能な高さ
            moveable_ver_dist = scrl_.bounds.size.y - scrl_.panel.GetViewSize().y;

            // 矢印を表示するスクロール開始幅
            disp_arrow_dist = item.height / 2;
        }
        // スクロール方向が水平の場合
        else
        {
            // スクロール可能な幅
            moveable_ver_dist = scrl_.bounds.size.x - scrl_.panel.GetViewSize().x;

            // 矢印を表示するスクロール開始幅
            disp_arrow_dist = item.width / 2;
        }


        // 中身がスクロールエリアをはみ出していればスクロール可能
        if (moveable_ver_dist > 0)
        {
            // Only a positive overflow switches Update to ArrowUpdate; otherwise the check repeats
            // next frame, which catches content that grows later.
            is_disp = true;
            scrl_size = scrl_.bounds.size;
        }

    }

	// Update is called once per frame
	void Update ()
    {
        if(is_disp)
        {
            ArrowUpdate();
        }
        else
        {
            ArrowCheck();
        }
	}
}
