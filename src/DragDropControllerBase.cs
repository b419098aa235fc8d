/*
 * Base class for drag-and-drop screens. CreateWindow takes the pool from GameSystem, makes sure a
 * "DragDrop" tag exists, spawns the window prefab under this transform and keeps its
 * MenuSelectWindow in window_.
 */
using UnityEngine;

public class DragDropControllerBase : MonoBehaviour {
    //メニューウィンドウ
    protected MenuSelectWindow window_;
    protected PoolSystem pool_system_;

    [SerializeField]
    //メニューウィンドウプレハブ
    protected Transform window_prefab_;



    public void CreateWindow()
    {
        pool_system_ = GameSystem.instance.pool_system;
        pool_system_.CreateTag("DragDrop");

        var window_obj =  GameSystem.instance.pool_system.Spawn("DragDrop", window_prefab_, new Vector3(0, 0, 0), new Quaternion(), transform);
        window_obj.localScale = new Vector3(1, 1, 1);
        // Fixed offset that places the window 400 units below this transform's origin.
        window_obj.localPosition = new Vector3(0, -400, 0);
        window_ = window_obj.GetComponent<MenuSelectWindow>();
    }

}
