/*
 * Draggable NGUI item. When it is released over a UIDragDropContainer, it passes the dragged
 * object and that container to release_call_back_ before the usual release handling runs. Clones
 * get the callback from the original.
 */
using UnityEngine;

public class DragDropUnitBase : UIDragDropItem
{
    //ドロップしたら実行する関数
    public DropReleaseCallBack release_call_back_;

    protected override void OnDragDropStart()
    {
        UIPanel t;
        // This panel, at depth 100, lets the dragged item draw above lower-depth panels while it
        // moves.
        t = gameObject.AddComponent<UIPanel>();
        t.depth = 100;

        base.OnDragDropStart();
    }

    protected override void OnClone(GameObject original)
    {
        release_call_back_ = original.GetComponent<DragDropUnitBase>().release_call_back_;

    }

    //ドラッグ中
    protected override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);
    }

    //指を離したら
    protected override void OnDragDropRelease(GameObject surface)
    {
        //ホルダーを取得
        var holder = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;

        // Dropping onto nothing, or outside any container, does not call the callback.
        if (holder != null && release_call_back_ != null) {
            release_call_back_(gameObject, holder.gameObject);
        }

        base.OnDragDropRelease(surface);
    }
}


//ドラッグドロップが離されたらコールバック
//ドロップしていたらドロップしていたターゲット（ターゲット、サーフェイス）を渡す
//アイコンオブジェクト、対象オブジェクトが返る
public delegate void DropReleaseCallBack(GameObject icon, GameObject surface);
