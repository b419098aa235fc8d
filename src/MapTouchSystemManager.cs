/*
 * Turns ViewController touches into object picks by raycasting from the map camera against
 * obj_mask. On touch start, the object under the finger is remembered. On tap, OnTap is raised,
 * and when OnTapGameObject has listeners it fires only if the same object is hit at tap time.
 */
using UnityEngine;
using System;

public class MapTouchSystemManager : MonoBehaviour {
	
	[SerializeField]
	private Camera myCamera;
	
	//オブジェクト検知用のレイヤーマスク
	public LayerMask obj_mask;
	
	//レイキャスト用
	private Ray ray;
	private RaycastHit hit;

    //シングルタップ上のオブジェクト
    private GameObject tap_gameObject;

	//タッチ上のオブジェクト
	private GameObject touch_gameObject;

    private Vector3 hit_point = Vector3.zero;           //! ヒットした座標.

	[SerializeField]
	private ViewController control;
	
	public void SetMapCamera(Camera target){
		myCamera = target;
	}
	
	public void SetViewControl(ViewController control_){
		control = control_;
	}
	
	public event Action OnTap;					//マップ上の何もないところをタップ
	public event Action<GameObject> OnTapGameObject;	//タップ
	public event Action<GameObject> OnLongTap;			//長押し
	
	//イベントの登録
	void OnEnable () {
		// control must be assigned before the component is enabled; SetViewControl affects these
		// subscriptions only at the next enable.
		control.OnTouch += OnTouch;
		control.OnTap += OnTapPosition;
	}
	
	void OnDisable () {
		control.OnTouch -= OnTouch;
		control.OnTap -= OnTapPosition;
	}
	
	//特定座標をタッチした先を取得
	void OnTouch(Vector2 pos)
	{
        // Cleared first, so a touch that starts over UI leaves nothing for the tap to match.
        touch_gameObject = null;

        //UIがタップされているばあい
        if (UICamera.isOverUI)
        {
            return;
        }

        //最背面へ
        touch_gameObject = CheckRayCast(pos, ref hit_point, obj_mask);
	}
				
	//スキャン部屋の場所を判定する
	void OnTapPosition(Vector2 pos)
	{
        if (OnTap != null)
        {
            OnTap();
        }

		if (OnTapGameObject != null) {
			
			//タップしたところのオブジェクトを格納
			tap_gameObject = CheckRayCast(pos, ref hit_point, obj_mask);

            //最初に取得したタッチオブジェクトがタップしたオブジェクトと一緒なら決定
            if (tap_gameObject != null && touch_gameObject == tap_gameObject)
            {
                // Reached only when press and release hit the same object; releasing on another
                // object or on empty space selects nothing.
                OnTapGameObject(tap_gameObject);
                tap_gameObject = null;
            }

            //リセット
            touch_gameObject = null;

		}

	}
	
	//長押しの場合の終了
	void OnLongTapPosition(Vector3 pos)
	{
		tap_gameObject = CheckRayCast(pos, ref hit_point, obj_mask);
        if (tap_gameObject != null)
        {
            OnLongTap(tap_gameObject);

            tap_gameObject = null;
        }
	}

    /// <summary>
    /// 引数の座標からマスクのかかっているオブジェクトが無いかレイキャストで長押し対象を検知する
    /// </summary>
    /// <param name="pos">タッチ座標</param>
    /// <param name="hit_pos">レイキャストのヒット座標</param>
    /// <param name="mask">レイキャスト時のレイヤーマスク</param>
    /// <returns>ヒットしたオブジェクト</returns>
    private GameObject CheckRayCast(Vector2 pos, ref Vector3 hit_pos, LayerMask mask)
    {
        //最背面へ
        if (myCamera != null)
        {
            // Without a camera, or without a hit on the mask at any distance, the method returns
            // null.
            ray = myCamera.ScreenPointToRay(pos);

            //レイキャスト
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
            {
                return hit.collider.gameObject;
            }
        }

        return null;
    }
	
}
