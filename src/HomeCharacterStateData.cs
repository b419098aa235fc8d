/*
 * Serializable inspector data for one home character behavior pattern. It holds a weight labeled
 * for pattern selection, an end time with a random extension, and lists of timed entries for
 * facial expressions, motions, emotional icons, look-at targets and cheek display. Every entry
 * type derives from StateDataBase, which adds a start delay and two flags that limit the
 * situations the entry applies to. The Header attributes only label fields in the Unity inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HomeCharacterStateData
{
	[System.Serializable]
	public class StateDataBase
	{
		[Header("開始時間※秒")]
		public float delay_time_;
		[Header("正面のみに限定するかどうか")]
		public bool  front_angle_limited_;
		[Header("前列にキャラクター居ない場合に限定するかどうか")]
		public bool  foreground_limited_;
	}
	
    [System.Serializable]
	public class FacialData : StateDataBase
    {
		/// <summary>
		/// The header sits above eye_id_ only, but the eye, eyebrow and mouth ids together make up
		/// one facial expression entry.
		/// </summary>
		[Header("表情のID指定")]
        public int      eye_id_;
        public int      eyebrow_id_;
        public int      mouth_id_;
    }
    [System.Serializable]
	public class MotionData : StateDataBase
	{
		[Header("モーション名")]
		public HomeMotionKind  motion_;
	}
    [System.Serializable]
	public class EmotionalData : StateDataBase
	{
		[Header("持続時間※秒")]
		public float duration_time_;
		[Header("エモーショナルアイコンの種類")]
		public EmotionalKind motion_;
	}
    [System.Serializable]
	public class LookData : StateDataBase
	{
		[Header("追従対象")]
		public LookState   state_;
		[Header("首の傾き")]
		public float       neck_bend_;
		[Header("目線追従対象")]
		public LookState   eye_state_;
		/// <summary>
		/// Per its header, x holds the horizontal angle and y the vertical angle; this field is for
		/// the case where the head follows an angle rather than a target.
		/// </summary>
		[Header("Angleの場合の指定[水平：垂直]")]
		public Vector2 target_angle_ = Vector2.zero;			
		[Header("目線Angleの場合の指定[水平：垂直]")]
		public Vector2 target_eye_angle_ = Vector2.zero;

	}
        [System.Serializable]
	public class CheekData : StateDataBase
	{
		[Header("表情チークのオン")]
		public bool cheek_enable_;
	}
		
	[Header("パタ-ン抽選時の重さ")]
	public int probability_ratio;
	[Header("ステートの終了時間※秒")]
	public float state_end_time_;
	/// <summary>
	/// Per the header, the end falls between state_end_time_ and state_end_time_ plus this value;
	/// for example, 5 and 2 give an end between 5 and 7 seconds.
	/// </summary>
	[Header("終了時間の揺らぎ※秒　　終了時間 + ( 0秒 ~ 終了時間の揺らぎ )")]
	public float state_random_add_time_;
	
	[Header("表情指定")]
	public List<FacialData>   facial_data_list_  = new List<FacialData>();
	[Header("モーション遷移指定")][Space(5)]
	public List<MotionData>	  motion_data_list_  = new List<MotionData>();
	[Header("エモーショナルアイコン表示指定")][Space(5)]
    public List<EmotionalData>  emotional_data_list_  = new List<EmotionalData>();
	[Header("視線追従指定")][Space(5)]
    public List<LookData> 	lookat_data_list_  = new List<LookData>();
	[Header("チーク設定指定")][Space(5)]
    public List<CheekData> 	cheek_data_list_  = new List<CheekData>();
	
}
