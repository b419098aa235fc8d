/// <summary>
/// 視線の状態 (of a home character's head and eyes)
/// </summary>
public enum LookState
{
	Non,		//!< 見ない
	Angle,		//!< 角度指定
	MainCamera,	//!< カメラを見る
}
