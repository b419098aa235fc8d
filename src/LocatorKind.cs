/// <summary>
/// モデルのロケータ (a bone of the model named as the value; 0 to 3 hold weapons)
/// </summary>
public enum LocatorKind
{
	Spine,		//!< 脊椎
	Shoulder,	//!< 肩
	Hand_L,		//!< 左手
	Hand_R,		//!< 右手
	Waist,		//!< 腰
	Head,		//!< 頭
}
