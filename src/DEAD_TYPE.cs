/// <summary>
/// 敵の撃破状態 (sent to the server in the result; numbered as GameDefine.KILL_STATUS)
/// </summary>
public enum DEAD_TYPE
{
	kNON,			//!< 生存
	kNORMAL,		//!< 通常
	kKIZUNA_DRIVE,	//!< 絆ドライブ中
	kSUICIDE,		//!< 自壊
}
