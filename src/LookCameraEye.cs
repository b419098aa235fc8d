using UnityEngine;

/// <summary>
/// 目線. Where the eyes of a face look: a target object, or else a point, moved by a delta.
/// </summary>
public class LookCameraEye : MonoBehaviour
{
	public FaceResourceReference	ctrl_;					//!< 顔
	public Transform				target;					//!< 見る対象
	public Vector3					target_positon;			//!< 見る位置
	public Vector2					m_LookCameraDelta;		//!< 目線のずれ
}
