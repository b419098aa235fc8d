using UnityEngine;

/// <summary>
/// 顔のリソース. The face model's mesh (a character face has one) and the cheek (blush) power
/// shown on it.
/// </summary>
public class FaceResourceReference : MonoBehaviour
{
	public bool					character_face	= false;	//!< キャラクターの顔か
	public SkinnedMeshRenderer	face_mesh		= null;		//!< 顔のメッシュ
	public float				cheek_power		= 0.0f;		//!< 頬の赤さ

	/// <summary>
	/// 初期化. Finds the face mesh under this object.
	/// </summary>
	public void Init()
	{
		face_mesh		= GetComponentInChildren<SkinnedMeshRenderer>();
		character_face	= face_mesh != null;
	}
}
