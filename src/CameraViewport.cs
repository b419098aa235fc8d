using UnityEngine;

/// <summary>
/// The part of the screen (0 to 1 on each side) that the camera on this object draws to.
/// </summary>
public class CameraViewport : MonoBehaviour
{
	[SerializeField]
	private Rect				rect_ = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );	//!< ビューポート

	public Rect					rect
	{
		get{ return rect_; }
		set{ rect_ = value; apply(); }
	}

	void Start()
	{
		apply();
	}

	private void apply()
	{
		Camera camera = GetComponent<Camera>();
		if( camera != null )
		{
			camera.rect = rect_;
		}
	}
}
