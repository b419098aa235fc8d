/*
 * Holds a face camera and plays its TransAnimation in reverse or forward to slide it in.
 */
using UnityEngine;

public class UnisonAttacFaceCamera : MonoBehaviour
{
	[SerializeField]
	public	Camera face_camera;
	
	[SerializeField]
	private TransAnimation trans_animation_;
	
	public void UpSlideIn()
	{
		trans_animation_.reverse();
	}
	
	public void DownSlideIn()
	{
		trans_animation_.play();
	}
}
