/*
 * Reads Input.touches each LateUpdate while tap_enable is true and turns them into gesture events.
 * With one touch, OnTouch fires on Began; OnDragStart fires once, then OnDrag with the per-frame
 * delta, on Moved; and OnTap fires on Ended when the touch was held under TAP_TIME_. With two
 * touches, OnDoubleFinger fires with the average finger delta and OnPinchIO with the change in
 * finger distance. Three or more touches raise nothing, and each event fires only when it has
 * listeners.
 */
using UnityEngine;
using System.Collections.Generic;

//カメラの挙動を管理

public class ViewController : MonoBehaviour {
	
	/// <summary>
	/// In seconds, summed from RealTime.deltaTime while one finger is down.
	/// </summary>
	private const float TAP_TIME_ = 0.2f;				//タップの判定時間

	//タップのイベント
	public delegate void OnTapEventHandler(Vector2 touchPosition);
	public event OnTapEventHandler OnTouch;				//タップの起動
	public event OnTapEventHandler OnTap;				//タップ
	
	//ドラッグのイベント
	public delegate void OnDragEventHandler(Vector2 deltaMovement);
	public event OnDragEventHandler OnDragStart;		//ドラッグ起動
	public event OnDragEventHandler OnDrag;				//ドラッグ
	
	//ピンチのイベント
    public delegate void OnPinchIOEventHandler(float distance);
    public event OnPinchIOEventHandler OnPinchIO;					//寄り引き

	//ダブルドラッグのイベント
    public delegate void OnDFingerEventHandler(Vector2 deltaMovement);
	public event OnDFingerEventHandler OnDoubleFinger;	//ダブルドラッグ
	
	private bool isDragged = false;
	private float current_tap_time = 0.0f;				//どれだけの時間タッチをしているか
	public bool tap_enable = true;						//タップの処理が動いているかどうか
	public List<Touch> touchList{get; private set;}
    private float m_Interval;
	private Vector2 tapStartPosition;
	
    private Vector2 bef_pos = Vector2.one;

	void LateUpdate () {

		//タップの切り替えがなければアップデートを止める
		if (tap_enable) {
			UpdateTouch ();
		}
	}
	
	//タッチ系
	//まずはタップから確認
	void UpdateTouch(){
	
		this.touchList = GetTouchList ();

		// Lifting all fingers clears the drag flag, so the next drag raises OnDragStart again.
		if (this.touchList.Count == 0) {		//タッチが無かった時のためにフラグを初期化
			isDragged = false;
		}
		else if (this.touchList.Count == 1) {	//シングルタッチの処理

			//================================
			//タッチしたポイントの判定
			//================================
			if (touchList [0].phase == TouchPhase.Began) {		//タッチの開始
				current_tap_time = 0.0f;
				tapStartPosition = touchList[0].position;
				// Resetting bef_pos here makes the first drag delta measured from the touch-down
				// point.
				bef_pos = tapStartPosition;
				Touch (touchList[0].position);

			} else if (touchList [0].phase == TouchPhase.Moved) {	//ドラッグ
				if (!isDragged) {
					DragStart (tapStartPosition);
				}
				isDragged = true;

                //変化量を判定する
                Drag(touchList[0].position - bef_pos);
                bef_pos = touchList[0].position;

			} else if (touchList [0].phase == TouchPhase.Ended) {	//タッチを離したら

				// Only duration is checked, so a quick drag released within 0.2 seconds also
				// raises OnTap.
				if (current_tap_time < TAP_TIME_) {
					Tap (touchList[0].position);
				}
				isDragged = false;
			} 
	
		
			//タップしている時間を計測
			current_tap_time += RealTime.deltaTime;
		}
	
        //================================
        //ダブルタッチの処理
        //================================
        else if(this.touchList.Count == 2)
		{

          //ピンチのイベント
			if (touchList[0].phase == TouchPhase.Began || touchList[1].phase == TouchPhase.Began) {
                // The baseline is reset when either finger lands, so the first pinch delta is 0
                // rather than a jump from an old distance; fingers 100 apart moving to 120 then
                // give +20.
                m_Interval = Vector2.Distance(touchList[0].position, touchList[1].position);
            }
            float curInterval = Vector2.Distance(touchList[0].position, touchList[1].position);

            //ダブルタッチのドラッグの処理
            DoubleFingerDrag((touchList[0].deltaPosition + touchList[1].deltaPosition) / 2.0f);

            //ダブルタッチのアウトイン
            PinchInOut(curInterval - m_Interval);

            // Stored so that the next frame's pinch delta is measured from this frame's spacing.
            m_Interval = curInterval;
		}
	}

	//タッチした時の処理
	private void Touch(Vector2 touchPosition){
		if(OnTouch != null){
			OnTouch(touchPosition);
		}
	}
	
	//タップ（二回ダブルタッチしない場合）
	private void Tap(Vector2 touchPosition)
	{
		if(OnTap != null){
			OnTap(touchPosition);
		}
	}
	
	//ドラッグした時のスタート演出とドラッグ中の動き欲求
	private void DragStart( Vector2 dragStartPosition){
		if(OnDragStart != null){
			OnDragStart(dragStartPosition);
		}
	}
	private void Drag(Vector2 deltaMovement){
		if(OnDrag != null){
			OnDrag(deltaMovement);
		}
	}
	
	//ピンチのイベント
	private void PinchInOut(float distance){
		if(OnPinchIO != null){
			OnPinchIO(distance);
		}
	}
	
	//ダブルドラッグのイベント
	private void DoubleFingerDrag(Vector2 deltaMovement){
        if (OnDoubleFinger != null)
        {
			OnDoubleFinger(deltaMovement);
		}
	}
	
	
	//タッチリストの取得(Imputの直下から取得したため将来変更の恐れあり)
	public List<Touch> GetTouchList(){
		
		// A new list is built from Input.touches on every call.
		List<Touch> tmp = new List<Touch>();
		//タッチ数だけ要素をリストに格納
		tmp.AddRange(Input.touches);
		return tmp;
	}
}
